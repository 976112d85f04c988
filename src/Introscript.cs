/*
 * Plays the intro for 27 seconds, then records the next build index as currentLVL and loads it;
 * for example, an intro at index 1 stores and loads 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Introscript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
            StartCoroutine(WaitCor());
    }
 
        IEnumerator WaitCor()
    {

        yield return new WaitForSeconds(27);
        PlayerPrefs.SetInt("currentLVL", SceneManager.GetActiveScene().buildIndex+1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
