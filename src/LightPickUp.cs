using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightPickUp : MonoBehaviour
{
    public Animator animator;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // "Hit" drives the pickup's animation; the timer then removes the pickup.
            animator.SetBool("Hit", true);
            StartCoroutine(DeathTimer());
        }
    }
    /// <summary>
    /// Waits five seconds, then removes this pickup.
    /// </summary>
    IEnumerator DeathTimer()
    {

        yield return new WaitForSeconds(5); 
        Destroy(this.gameObject);
    }
}
