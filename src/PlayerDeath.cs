/*
 * Records the player's position every physics step and, after an enemy trigger, replays those
 * positions backwards at a high time scale before reloading the scene; the trigger also raises the
 * death count and swaps the audio.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerDeath : MonoBehaviour
{

    List<Vector3> positions;

    public bool Dead;
    Rigidbody2D rb;
    public AudioSource backSound;
    public AudioSource BGmusic;
    public GameObject Light;


    // Start is called before the first frame update
    void Start()
    {
        positions = new List<Vector3>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (Dead)
        {
            Rewind();
            

        }
        else
        {
            Record();
        }
    }

    void Rewind()
    {
        if (positions.Count > 0)
        {
            transform.position = positions[0];
            positions.RemoveAt(0);
            rb.isKinematic = true;
            Time.timeScale = 10.5f;
        }
        else
        {
            // Once the list is empty the time scale must return to 1, because it is global and
            // keeps its value across the scene reload.
            Time.timeScale = 1;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    void Record()
    {
        // The newest position goes to index 0, so Rewind, which takes index 0, walks the path
        // backwards: recording A, B, C gives the list [C, B, A].
        positions.Insert(0, transform.position);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

    if(collision.tag == "enemy")
        {
            Dead = true;
            PlayerPrefs.SetInt("isDead", 2);
            //counter
            PlayerPrefs.SetInt("DeathCounter", PlayerPrefs.GetInt("DeathCounter", 0)+1);

            backSound.Play();
            BGmusic.volume = 0.2f;
            BGmusic.Stop();
            Light.SetActive(true);
        }

        

    }



}
