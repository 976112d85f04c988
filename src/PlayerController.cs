using UnityEngine;

public class PlayerController : MonoBehaviour
{
    
    public Rigidbody2D rb;
    bool move = false;
    public int speed;
    public int forwardSpeed;
    bool start = true;
    float maxSpeed = 2f;
  
    // Start is called before the first frame update
    void Start()
    {
        // The level stays paused until the first Fire1 press starts time.
        Time.timeScale = 0;
        if (PlayerPrefs.GetInt("Complete", 0) != 0)
        {
            // Hardcore mode: any nonzero "Complete" quadruples lift and raises gravity.
            speed *= 4;
            rb.gravityScale = 1.6f;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetButtonDown("Fire1"))
        {
            move = true;
            if (start)
            {
                Time.timeScale = 1;
                start = false;
            }
        }
        if (Input.GetButtonUp("Fire1"))
        {
            move = false;
        }

    }

    private void FixedUpdate()
    {   if (move)
        {
            // Forces scale by fixedDeltaTime times 100, so speed 5 at a 0.02 s step gives 10.
            rb.AddForce(transform.up * speed * Time.fixedDeltaTime * 100f, ForceMode2D.Force);

            rb.AddForce(transform.right * forwardSpeed * Time.fixedDeltaTime * 100f, ForceMode2D.Force);

        }
       // Above maxSpeed the forward force is applied in reverse, cancelling the push while Fire1 is
       // held.
       if(rb.velocity.x > maxSpeed)
        {

            rb.AddForce(transform.right * forwardSpeed * Time.fixedDeltaTime * 100f * -1, ForceMode2D.Force);
        }

    }
}
