/*
 * Destroys its object once PlayerDeath sets isDead to 2; Start clears the flag on each load.
 */
using UnityEngine;

public class DestroyOnDead : MonoBehaviour
{    void Start()
    {
        PlayerPrefs.SetInt("isDead", 0);

    }
    private void LateUpdate()
    {
        if (PlayerPrefs.GetInt("isDead", 0) == 2)
        {
            Destroy(gameObject);
        }
    }
}
