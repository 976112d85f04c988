/*
 * Handles scene navigation from UI buttons and Escape: each load method shows the fade panel,
 * waits one second in a coroutine, then loads asynchronously; Reset clears saved progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class uiController : MonoBehaviour
{
    public GameObject FadePanel;
    public AudioMixer mixer;
    public void Start()
    {
        // Only the on state sets the volume here; ToggleOptions sets the off level while it runs.
        if (PlayerPrefs.GetInt("MusicState", 1) == 1)
        {
            mixer.SetFloat("Volume", -10);
        }
    }
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape on the menu (build index 0) quits; anywhere else it returns to the menu.
            if(SceneManager.GetActiveScene().buildIndex == 0)
            {
                Application.Quit();
            }
            else
            {
                SceneManager.LoadSceneAsync(0);
            }
        }
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadCurrentLevel()
    {
        FadePanel.SetActive(true);
        StartCoroutine(WaitCorCurrentLevel());
    }
      public void LoadNextLevel()
    {
        // With music on, it dips to -40 dB during the fade.
        if (PlayerPrefs.GetInt("MusicState", 1) == 1)
        {
            mixer.SetFloat("Volume", -40);
        }
        FadePanel.SetActive(true);
        StartCoroutine(WaitCor());
    }

    public void LoadMM()
    {
        FadePanel.SetActive(true);
        StartCoroutine(WaitCorMenu());
    }

    public void Reset()
    {
        // Returns progress to its starting state: level 2, no deaths, no completion; MusicState is
        // kept.
        PlayerPrefs.SetInt("currentLVL", 2);
        PlayerPrefs.SetInt("DeathCounter", 0);
        PlayerPrefs.SetString("CompleteText", string.Empty);

        PlayerPrefs.SetInt("Complete", 0);

    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so these waits stretch or stall with Time.timeScale.
    /// </summary>
    IEnumerator WaitCor()
    {

        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
    }
    IEnumerator WaitCorCurrentLevel()
    {

        yield return new WaitForSeconds(1);
        // currentLVL is written by End, Introscript and Creditsscript; if it was never set, build
        // index 1 is loaded.
        SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("currentLVL",1));
    }
    IEnumerator WaitCorMenu()
    {

        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync(0);
    }
}
