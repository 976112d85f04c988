/*
 * Runs the credits: advances the completion flag stored in PlayerPrefs, writes the completion text
 * the menu shows later, then returns to scene 0 after 42 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Creditsscript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("currentLVL", 2);
        // Complete is 0 before any finish, becomes 1 on the first credits visit and 2 on any later
        // one, so a second visit reports hardcore.
        if (PlayerPrefs.GetInt("Complete",0) == 0)
        {
            PlayerPrefs.SetInt("Complete", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Complete", 2);
        }
        if(PlayerPrefs.GetInt("Complete",0)== 1)
        {
            PlayerPrefs.SetString("CompleteText", "GAME COMPLETED WITH " + PlayerPrefs.GetInt("DeathCounter", 0) + " DEATHS.  HARDCORE MODE UNLOCKED!");
        }
        else if(PlayerPrefs.GetInt("Complete", 0) == 2)
        {
            PlayerPrefs.SetString("CompleteText", "HARDCORE COMPLETED WITH " + PlayerPrefs.GetInt("DeathCounter", 0) + " DEATHS.");
        }
        StartCoroutine(WaitCor());
    }
    IEnumerator WaitCor()
    {

        yield return new WaitForSeconds(42);
        SceneManager.LoadScene(0);
    }

}
