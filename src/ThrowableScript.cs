/*
 * Controls a thrown object that the players' Shoot methods spawn. SetValues sets its mass, gravity
 * and type and launches it with a single impulse; Update then runs the timed fuse for type 0.
 * Explode plays a sound, leaves an explosion object for two seconds and removes the throwable, and
 * the players' hit handlers also call it on contact. The object is also destroyed once no camera
 * renders it.
 */
using UnityEngine;

public class ThrowableScript : MonoBehaviour
{
    public GameObject BumAnim;
    public int direction;
    public int actualTrowable;
    //0 granada
    //1 molotov
    public float throwForce;
    public float upFactor;
    public float massOfThrowable;

    private Rigidbody2D myrigibody;
    /// <summary>
    /// Fuse time in seconds since the object started; Start sets the limit to 1 second.
    /// </summary>
    private float timeToExplode;
    private float timeToExplodeLimit;
    /// <summary>
    /// Set once the fuse nears its end; from then on, ground triggers are not processed.
    /// </summary>
    private bool thrown;
    public GameObject myCam;

    public SoundManager sManager;

    private void Start()
    {
        sManager = GameObject.Find("AudioManager").GetComponent<SoundManager>();
        timeToExplode = 0f;
        timeToExplodeLimit = 1f;
    }

    private void Update()
    {
        switch (actualTrowable)
        {
            case 0: // granade
                // Spins 10 degrees per frame: clockwise when thrown right (direction 1),
                // counterclockwise when thrown left.
                this.transform.Rotate(0, 0, -direction * 10);
                timeToExplode += Time.deltaTime;
                // From 1 / 1.2, about 0.83 seconds, the collider becomes a trigger. Each frame its
                // radius then moves a fifth of the way toward 0.7, so 0.2 becomes 0.3.
                if (timeToExplode >= timeToExplodeLimit / 1.2f) {
                    thrown = true;
                    gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
                    float radius = gameObject.GetComponent<CircleCollider2D>().radius;
                    gameObject.GetComponent<CircleCollider2D>().radius = Mathf.Lerp(radius, 0.7f, 0.2f );
                }
                if (timeToExplode >= timeToExplodeLimit)
                {
                       Explode();
                }
                break;
            case 1: // molotov
                break;
            case 2:
                break;
            case 3:
                break;
        }

    }

    public void SetValues(int dir, float grav, float mass, int throwable, float throwForce)
    {
        GetComponent<Rigidbody2D>().mass = mass;
        // Only type 0 sets upFactor, so other types launch with whatever upFactor already holds.
        actualTrowable = throwable;
        direction = dir;
        GetComponent<Rigidbody2D>().gravityScale = grav;
        switch (actualTrowable)
        {
            case 0:
              upFactor = 15;
            break;
            case 1:
              massOfThrowable = 2;
            break;
            default:
            break;
          }
          Debug.Log("DIRECTION = " + direction);
          // The throwForce parameter hides the field, so the horizontal impulse is the argument
          // times dir.
          GetComponent<Rigidbody2D>().AddForce(new Vector3(throwForce * dir, upFactor, 0),ForceMode2D.Impulse);
        }

        public void Explode()
        {
          sManager.Sounds[3].Play(sManager.aSource);
          GameObject Explosion = Instantiate(BumAnim, transform.position, transform.rotation);
          Destroy(Explosion, 2);
          Destroy(gameObject);
        }

      private void OnBecameInvisible() {
        Destroy(gameObject);
      }

        private void OnTriggerEnter2D(Collider2D collision)
        {
          if (collision.gameObject.tag == "Ground" && !thrown)
          {
            BoxCollider2D[] colliders = collision.gameObject.GetComponents<BoxCollider2D>();
            // The same one-way platform test the players use; it is skipped once thrown is set.
            if (colliders[0].bounds.max.y - GetComponent<Rigidbody2D>().velocity.y < GetComponent<Rigidbody2D>().GetComponent<Collider2D>().bounds.min.y + 2)
            {
              Physics2D.IgnoreCollision(colliders[0], GetComponent<Rigidbody2D>().GetComponent<Collider2D>(), true);
            }
            else
            {
              Physics2D.IgnoreCollision(colliders[0], GetComponent<Rigidbody2D>().GetComponent<Collider2D>(), false);
            }
          }
        }
    }
