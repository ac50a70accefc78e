/*
 * Adds random input lag to player 1. Each frame it blocks A or D briefly at the start of a press
 * and runs a repeating cycle: after a random wait the body is frozen in place, then released with
 * its saved velocity and a sound, and new timings are rolled. InputDelayP1 both ends a freeze and
 * arms the next cycle, so Start calls it once to set the first timings.
 */
using UnityEngine;

public class LagSystem : MonoBehaviour {
    public GameObject player1;
    public GameObject player2;
    public GameObject bullet, throwable;
    public PlayerScript ps1;
    public PlayerScript2 ps2;
    public ScriptableObject playerScript;
    public SoundManager sManager;
    private float inputDelayFactor;
    private float timeToNextDelay;
    private float maxToNextDelay;
    private float timerToDoDelay;
    private float timerToDoDelayLimit;
    private float timeDelaying;
    private float timeDelayingLimit;
    private bool ContinuedDelay;
     bool startDelaying = true;
     
    private float startDelay;
    private float startDelayLimit;

    private Vector2 storedVelocity;
    private float storedAngularVelocity;
	// Use this for initialization
	void Start () {
        ps1 = GameObject.Find("Player1").GetComponent<PlayerScript>();
        sManager = GameObject.Find("AudioManager").GetComponent<SoundManager>();
        inputDelayFactor = 0.8f;// max tiempo de Input delay;
        timeToNextDelay = 0;// Cuando tiene que aparecer el siguiente delay empezando por ahora;
        maxToNextDelay = 5;//Cada cuanto tiempo tienen que aparecer los delays como maximo
        timerToDoDelay = 0;//Empieza a contar, el delay dentro de X segundos
        timerToDoDelayLimit = 10;// Para cuando hace delay
        timeDelaying = 0;//Cuenta cuanto tiempo lleva delayed
        timeDelayingLimit = 0; //Cuando tiene que estar delayed.

        // Replaces the limit of 10 set above, so the first freeze begins within 0 to 4 seconds.
        InputDelayP1();
    }
	
	// Update is called once per frame
	void Update () {
        PressKeyDelayMovementP1();
        ContinuedInputDelayP1();
    }

    void PressKeyDelayMovementP1()
    {
        // While a key is held, movement stays blocked until startDelay passes startDelayLimit,
        // after which the flag is cleared each frame; releasing the key rolls a new limit of 0.05
        // to 0.1 s for the next press.
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            player1.GetComponent<PlayerScript>().xmov = 0f;
            player1.GetComponent<PlayerScript>().DelayMovement = true;
            startDelay += Time.deltaTime;
            if (startDelay >= startDelayLimit)
            {
                player1.GetComponent<PlayerScript>().DelayMovement = false;
            }
        }
        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
        {
            startDelayLimit = Random.Range(0.05f, 0.1f);
            startDelay = 0;
        }
    }
    
    public void InputDelayP1()
    {
        Debug.Log("storedVelocity: " + storedVelocity);
        Debug.Log("result: " + storedVelocity * (timeDelayingLimit+ 2));
        player1.GetComponent<Rigidbody2D>().constraints &= ~RigidbodyConstraints2D.None;
        // Replaces the FreezePosition set during a freeze, leaving only rotation locked.
        player1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        player1.GetComponent<Rigidbody2D>().velocity = storedVelocity * (timeDelayingLimit + 2);
        // Scaled by the previous cycle's freeze length plus 2, since timeDelayingLimit is
        // re-rolled only below; 0.5 gives a factor of 2.5.
        player1.GetComponent<Rigidbody2D>().angularVelocity = storedAngularVelocity * (timeDelayingLimit + 2);
        // The released velocity is the saved x with y clamped to -30..30, so (4, -45) becomes (4,
        // -30).
        player1.GetComponent<Rigidbody2D>().velocity = new Vector2(storedVelocity.x,Mathf.Clamp(storedVelocity.y,-30,30));
        Debug.Log("timeDelayingLimit: " + timeDelayingLimit);
        timerToDoDelay = 0;
        timeDelaying = 0;
        ContinuedDelay = false;
        timeToNextDelay = Random.Range(3, maxToNextDelay);
        // The next freeze lasts 0.2 to 0.8 s and starts 0 to 4 s after this call.
        timeDelayingLimit = Random.Range(0.2f, inputDelayFactor);
        timerToDoDelayLimit = Random.Range(0f, 4f);
    }

    void ContinuedInputDelayP1()
    {
        timerToDoDelay += Time.deltaTime;
        if (timerToDoDelay >= timerToDoDelayLimit)
        {
            ContinuedDelay = true;
        }

        if (ContinuedDelay)
        {
            // After the first frozen frame the velocity is zero, so skipping zero keeps the
            // velocity from before the freeze.
            if (player1.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
            {
                storedVelocity = player1.GetComponent<Rigidbody2D>().velocity;
            }
            storedAngularVelocity = player1.GetComponent<Rigidbody2D>().angularVelocity;
            player1.GetComponent<PlayerScript>().xmov = 0f;
            player1.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            player1.GetComponent<Rigidbody2D>().angularVelocity = 0;
            // Set again on every frame of the freeze so physics cannot move the player.
            player1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
            player1.GetComponent<PlayerScript>().DelayMovement = true;
            timeDelaying += Time.deltaTime;
            if (timeDelaying >= timeDelayingLimit)
            {
                Debug.Log("DELAYED");
                player1.GetComponent<PlayerScript>().DelayMovement = false;
                // Sound slot 6 marks the end of a freeze.
                sManager.Sounds[6].Play(sManager.aSource);
                InputDelayP1();
            }
        }
    }

}
