/*
 * Shows coins times 33 each frame and stores that same figure as Earning.
 */
using UnityEngine;

public class moneytext : MonoBehaviour 
{
    public TextMesh money;
    void Start()
    {

    }

    void Update()
    {

        money.text = (PlayerPrefs.GetInt("coins") * 33).ToString();
        PlayerPrefs.SetInt("Earning", (PlayerPrefs.GetInt("coins")*33));
    }
}
