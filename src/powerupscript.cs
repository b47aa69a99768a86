/*
 * Runs the battery power-up shop: clicks are raycast from the mouse, and each of the three
 * power-up buttons spends totalmoney to mark its power-up as owned and unused in PlayerPrefs,
 * which the battery drain reads at level start. Too little money shows a dialog that the pause
 * coroutine hides after two seconds, or that the Ok Button hides at once. The coroutines are
 * started by name, so their method names must stay as they are.
 */
using UnityEngine;
using System.Collections;

public class powerupscript : MonoBehaviour
{
   private RaycastHit hit;
    public AudioClip adio;
    public AudioClip audiobought;
    public GameObject dialog;
    public GameObject power1;
    public GameObject power2;
    public GameObject power3;
    public GameObject text1;
    public GameObject text2;
    public GameObject text3;
    public TextMesh moneydisplay;
    void Start()
    {
        dialog.SetActive(false);
        // A power-up that is both owned and already used hides its buy button; one that is owned
        // but unused stays visible.
        if (PlayerPrefs.GetInt("batterypower1") == 1 && PlayerPrefs.GetInt("batterypowerused1") == 1)
        {
            power1.SetActive(false);
        }
        if (PlayerPrefs.GetInt("batterypower2") == 1 && PlayerPrefs.GetInt("batterypowerused2") == 1)
        {
            power2.SetActive(false);
        }
        if (PlayerPrefs.GetInt("batterypower3") == 1 && PlayerPrefs.GetInt("batterypowerused3") == 1)
        {
            power3.SetActive(false);
        }
    }

    void Update()
    {
        moneydisplay.text = PlayerPrefs.GetInt("totalmoney").ToString();
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The click must land on a collider in the same frame the left button goes down.
        if (Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0))
        {
            buttonFunctions(hit);
        }
    }

    void buttonFunctions(RaycastHit hit)
    {
        // Costs are 1000, 2000 and 3000 for 2X, 3X and 4X; with 1500 in totalmoney, 2X leaves 500,
        // while 3X only opens the dialog.
        if (hit.collider.name == "2x-01")
        {
            GetComponent<AudioSource>().PlayOneShot(adio);
            if (PlayerPrefs.GetInt("totalmoney") >= 1000)
            {
                PlayerPrefs.SetString("batterynumber", "2X");
                PlayerPrefs.SetInt("batterypower1", 1);
                // Resetting the used flag to 0 makes a repurchased power-up count again for the
                // battery drain.
                PlayerPrefs.SetInt("batterypowerused1", 0);
                PlayerPrefs.SetInt("totalmoney",PlayerPrefs.GetInt("totalmoney")-1000);
                // The purchase sound plays two seconds after the click sound.
                StartCoroutine("wait");
                power1.SetActive(false);
            }
            else
            {
                dialog.SetActive(true);
                StartCoroutine("pause");
            }
        }
        else if (hit.collider.name == "3x-01")
        {
            GetComponent<AudioSource>().PlayOneShot(adio);
            if (PlayerPrefs.GetInt("totalmoney") >= 2000)
            {
                PlayerPrefs.SetString("batterynumber", "3X");
                PlayerPrefs.SetInt("batterypower2", 1);
                PlayerPrefs.SetInt("batterypowerused2", 0);
                PlayerPrefs.SetInt("totalmoney", PlayerPrefs.GetInt("totalmoney") - 2000);
                StartCoroutine("wait");
                power2.SetActive(false);
            }
            else
            {
                dialog.SetActive(true);
                StartCoroutine("pause");
            }
        }
        else if (hit.collider.name == "4x-01")
        {
            GetComponent<AudioSource>().PlayOneShot(adio);
            if (PlayerPrefs.GetInt("totalmoney") >= 3000)
            {
                PlayerPrefs.SetString("batterynumber", "4X");
                PlayerPrefs.SetInt("batterypower3", 1);
                PlayerPrefs.SetInt("batterypowerused3", 0);
                PlayerPrefs.SetInt("totalmoney", PlayerPrefs.GetInt("totalmoney") - 3000);
                StartCoroutine("wait");
                power3.SetActive(false);
            }
            else
            {
                dialog.SetActive(true);
                StartCoroutine("pause");
            }
        }
        else if (hit.collider.name == "back-01")
        {
            GetComponent<AudioSource>().PlayOneShot(adio);
            Application.LoadLevel("Vehicle Selection");
        }
        else if (hit.collider.name == "Ok Button")
        {
            GetComponent<AudioSource>().PlayOneShot(adio);
            dialog.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the insufficient-funds dialog two seconds after it was shown, even if Ok Button has
    /// already closed it.
    /// </summary>
    IEnumerator pause()
    {
        yield return new WaitForSeconds(2);
        dialog.SetActive(false);
        StopCoroutine("pause");
    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(2);
        GetComponent<AudioSource>().PlayOneShot(audiobought);
        StopCoroutine("wait");
    }
}
