/*
 * Ends the run as a crash when a collider tagged car enters this trigger, loading the Game Over
 * scene after a zero-second wait.
 */
using UnityEngine;
using System.Collections;

public class waterscript : MonoBehaviour 
{
	void Start () 
    {
	
	}
	
    void Update()
    {
	
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "car")
        {
            PlayerPrefs.SetString("GameOver", "Crash");
            StartCoroutine("dead");
        }
    }
    IEnumerator dead()
    {
        yield return new WaitForSeconds(0);
        Application.LoadLevel("Game Over");
        StopCoroutine("dead");
    }
}
