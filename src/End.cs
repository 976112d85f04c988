/*
 * Level goal trigger: when the player enters, it saves the next build index as currentLVL, freezes
 * the assigned body, and shows the win panel and animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class End : MonoBehaviour
{

    public Animator animator;
    public Animator UI;
    public Rigidbody2D rb;
    public GameObject pannel;

    

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.tag == "Player")
        {
            // Saving the next index lets uiController.LoadCurrentLevel resume from the following
            // level.
            PlayerPrefs.SetInt("currentLVL",SceneManager.GetActiveScene().buildIndex+1);
            rb.constraints = RigidbodyConstraints2D.FreezePosition;
            animator.SetBool("hitTirgger", true);
            pannel.SetActive(true);

            StartCoroutine( WaitCor());
            UI.SetBool("Won", true);
        }
    }

    IEnumerator WaitCor()
    {

        yield return new WaitForSeconds(5); 
    }

}
