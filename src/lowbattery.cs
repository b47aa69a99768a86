/*
 * Drains a battery bar by shrinking this object's x scale, more slowly while a bought power-up is
 * still unused, and ends the run as a crash once the scale drops below zero.
 */
using UnityEngine;

public class lowbattery : MonoBehaviour 
{
    float scale=0.01f;
    float batteryval=1f;
    void Start()
    {
        PlayerPrefs.SetFloat("batterycatch", 0f);
        // The first owned-but-unused power-up sets the drain divisor to 2, 3 or 4; otherwise the
        // bar drains at the base rate.
        if (PlayerPrefs.GetInt("batterypowerused1")==0 && PlayerPrefs.GetInt("batterypower1")==1)
            batteryval = 2;
        else
        if (PlayerPrefs.GetInt("batterypowerused2") == 0 && PlayerPrefs.GetInt("batterypower2") == 1)
            batteryval = 3;
        else
        if (PlayerPrefs.GetInt("batterypowerused3") == 0 && PlayerPrefs.GetInt("batterypower3") == 1)
            batteryval = 4;
        else 
            batteryval = 1;
    }
	void Update () 
    {
        if (transform.localScale.x < 0.1)
            PlayerPrefs.SetInt("lowbatterysound", 1);
        if (transform.localScale.x >= 0.1)
            PlayerPrefs.SetInt("lowbatterysound", 0);
        if (transform.localScale.x >= 0)
            transform.localScale -= new Vector3(scale/ batteryval* Time.deltaTime, 0, 0);
        else
        if (transform.localScale.x < 0)
        {
            PlayerPrefs.SetString("GameOver", "Crash");
            Application.LoadLevel("Game Over");
        }
        if (PlayerPrefs.GetFloat("batterycatch") == 1)
        {
            transform.localScale = new Vector3(0.5229497f, 1, 1);
            PlayerPrefs.SetFloat("batterycatch",0);
        }
	
	}
}
