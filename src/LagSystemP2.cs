/*
 * Player 2 counterpart of the lag system, using the arrow keys and the cached ps2 script for the
 * movement flags while the player2 object supplies the Rigidbody2D. A held key is blocked briefly
 * at the start of each press, and a repeating timer freezes the body for a random span, then
 * restores its saved velocity, plays a sound and rolls the next timings through InputDelayP2,
 * which Start also calls to arm the first cycle.
 */
using UnityEngine;

public class LagSystemP2 : MonoBehaviour {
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
    void Start()
    {
        ps2 = GameObject.Find("Player2").GetComponent<PlayerScript2>();
        sManager = GameObject.Find("AudioManager").GetComponent<SoundManager>();
        inputDelayFactor = 0.8f;// max tiempo de Input delay;
        timeToNextDelay = 0;// Cuando tiene que aparecer el siguiente delay empezando por ahora;
        maxToNextDelay = 5;//Cada cuanto tiempo tienen que aparecer los delays como maximo
        timerToDoDelay = 0;//Empieza a contar, el delay dentro de X segundos
        timerToDoDelayLimit = 10;// Para cuando hace delay
        timeDelaying = 0;//Cuenta cuanto tiempo lleva delayed
        timeDelayingLimit = 0; //Cuando tiene que estar delayed.

        // Overwrites the limit of 10 set above with a roll of 0 to 4 s.
        InputDelayP2();
    }

    // Update is called once per frame
    void Update()
    {
        PressKeyDelayMovementP2();
        ContinuedInputDelayP2();
    }

    void PressKeyDelayMovementP2()
    {
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
        {
            ps2.xmov = 0f;
            ps2.DelayMovement = true;
            startDelay += Time.deltaTime;
            // Once the press has lasted startDelayLimit seconds the flag is cleared each frame; on
            // the first press the limit is still 0, so it clears at once.
            if (startDelay >= startDelayLimit)
            {
                ps2.DelayMovement = false;
            }
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            // Each release rolls the block length for the next press, 0.05 to 0.1 s.
            startDelayLimit = Random.Range(0.05f, 0.1f);
            startDelay = 0;
        }
    }

    public void InputDelayP2()
    {
        Debug.Log("storedVelocity: " + storedVelocity);
        Debug.Log("result: " + storedVelocity * (timeDelayingLimit + 2));
        player2.GetComponent<Rigidbody2D>().constraints &= ~RigidbodyConstraints2D.None;
        player2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        player2.GetComponent<Rigidbody2D>().velocity = storedVelocity * (timeDelayingLimit + 2);
        // Uses the previous freeze length, since the new one is rolled below; a 0.3 s freeze
        // multiplies by 2.3.
        player2.GetComponent<Rigidbody2D>().angularVelocity = storedAngularVelocity * (timeDelayingLimit + 2);
        // On release the saved x speed is kept and y is limited to 30 in either direction.
        player2.GetComponent<Rigidbody2D>().velocity = new Vector2(storedVelocity.x, Mathf.Clamp(storedVelocity.y, -30, 30));
        Debug.Log("timeDelayingLimit: " + timeDelayingLimit);
        timerToDoDelay = 0;
        timeDelaying = 0;
        ContinuedDelay = false;
        timeToNextDelay = Random.Range(3, maxToNextDelay);
        timeDelayingLimit = Random.Range(0.2f, inputDelayFactor);
        // The next freeze starts 0 to 4 s from now and lasts 0.2 to 0.8 s.
        timerToDoDelayLimit = Random.Range(0f, 4f);
    }

    void ContinuedInputDelayP2()
    {
        timerToDoDelay += Time.deltaTime;
        if (timerToDoDelay >= timerToDoDelayLimit)
        {
            ContinuedDelay = true;
        }

        if (ContinuedDelay)
        {
            // Zero is skipped so later frozen frames do not overwrite the velocity saved on the
            // first one.
            if (player2.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
            {
                storedVelocity = player2.GetComponent<Rigidbody2D>().velocity;
            }
            storedAngularVelocity = player2.GetComponent<Rigidbody2D>().angularVelocity;
            ps2.xmov = 0f;
            player2.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            player2.GetComponent<Rigidbody2D>().angularVelocity = 0;
            // Locks position for the whole freeze; InputDelayP2 swaps it back to a rotation lock.
            player2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
            ps2.DelayMovement = true;
            timeDelaying += Time.deltaTime;
            if (timeDelaying >= timeDelayingLimit)
            {
                Debug.Log("DELAYED");
                ps2.DelayMovement = false;
                sManager.Sounds[6].Play(sManager.aSource);
                InputDelayP2();
            }
        }
    }
}
