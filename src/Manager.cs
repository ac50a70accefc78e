/*
 * Runs a match between the two players. Start plays the music, puts both players at their spawn
 * points, sets lives or a countdown from the data controller's mode and count, and assigns each
 * player's name and sprite. Each frame a death flag triggers respawn, which resets both players
 * and updates the counters; otherwise the time-attack clock counts down. GameOver shows the winner
 * image and returns to scene 0 after 10 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{

    // Use this for initialization
    public GameObject p1, p2, cam;
    public GameObject[] pickups;
    public GameObject[] weapons;
    public GameObject Fondo1, Fondo2;
    public GameObject Respawn1, Respawn2;
    private PlayerScript Ps1;
    private PlayerScript2 Ps2;
    private DataController dataController;
    public string[] playerNames;
    public Sprite[] playerSprites;
    public Animator[] playerAnimator;

    public Text time;
    public Text P1Name;
    public Text P1Lives;
    public Text P1Ammo;
    public Text P2Name;
    public Text P2Lives;
    public Text P2Ammo;
    public Image winner;
    public Sprite p1Win;
    public Sprite p2Win;
    public SoundManager sManager;
    public float timeCounter = 180;



    void Start()
    {
        sManager = GameObject.Find("AudioManager").GetComponent<SoundManager>();
        sManager.Sounds[7].Play(sManager.musicSource);
        dataController = GameObject.FindGameObjectWithTag("DataController").GetComponent<DataController>();

       
        Ps1 = p1.GetComponent<PlayerScript>();
        Ps2 = p2.GetComponent<PlayerScript2>();
        respawn();
        

        


        if (dataController.gameModeTimeAttack)
        {
            // In time attack num is minutes, so 3 gives 180 seconds and "3:00"; the counters start
            // at 0 and go up with the opponent's deaths.
            timeCounter = dataController.num * 60;
            time.text = dataController.num + ":00";
            Ps1.Livesp1 = 0;
            Ps2.Livesp2 = 0;
        }
        else
        {
            time.text = string.Empty;
            // Otherwise num is the starting number of lives for both players.
            Ps1.Livesp1 = dataController.num;
            Ps2.Livesp2 = dataController.num;
        }
        
        // The selected character index picks both the name and the sprite, so both arrays must
        // share the same order.
        P1Name.text = playerNames[dataController.p1Character];
        P2Name.text = playerNames[dataController.p2Character];

        p1.GetComponent<SpriteRenderer>().sprite = playerSprites[dataController.p1Character];
        p2.GetComponent<SpriteRenderer>().sprite = playerSprites[dataController.p2Character];

    }

    // Update is called once per frame
    void Update()
    {
            // Checked every frame; on a frame with a dead player the clock does not advance.
            if (Ps1.dead1 || Ps2.dead2)
            {
                Debug.Log("SOEONEDIED");
                respawn();
            }
            else
            {
                Descuento();
            }


    }

    void die()
    {
        SceneManager.LoadScene(0);
    }

    public void respawn()
    {
        // Aquí se realizaria toda la mecanica de power ups por lo que en cada respawn 
        // se deve RESET personaje en general para hacerlo muy simple.
        p1.transform.position = Respawn1.transform.position;
        p2.transform.position = Respawn2.transform.position;
        // Both players are reset, not only the one who died: health 3, no ammo (-1), weapon 0.
        Ps1.healthp1 = 3;
        Ps2.healthp2 = 3;
        Ps1.ammop1 = -1;
        Ps2.ammop2 = -1;
        Ps1.equipedWeapon = 0;
        Ps2.equipedWeapon = 0;
        // Al morir se debe perder una vida


        if (Ps1.dead1 == true) // Si murio player 1 le resto una vida
        {
            // In time attack a death scores a point for the other player; otherwise the dead
            // player loses a life. If both flags are set, only player 1's death counts.
            if (dataController.gameModeTimeAttack)
            {
                Ps2.Livesp2++;
            }
            else
            {
                Ps1.Livesp1--;
            }
            
        }
        else if (Ps2.dead2 == true) // Si murio player 2 le resto una vida
        {
            if (dataController.gameModeTimeAttack)
            {
                Ps1.Livesp1++;
            }
            else
            {
                Ps2.Livesp2--;
            }
        }
        // Cleared here so the check in Update does not respawn again on the next frame.
        Ps1.dead1 = false;
        Ps2.dead2 = false;
        //Nueva Estructura de respawn.
        if (dataController.gameModeTimeAttack == false)
        {
            if (Ps1.Livesp1 == 0 || Ps2.Livesp2 == 0) // Si se han quedado sin vidas la partida termina
            {
                GameOver();
            }
        }
        



    }

    void Descuento()
    {
        if (dataController.gameModeTimeAttack)
        {
            if (timeCounter > 0)
            {
                timeCounter -= Time.deltaTime;
            }
            else
            {
                timeCounter = 0;
                GameOver();
            }
            // With 125.7 s left, (int) gives 125, so 125 / 60 = 2 and 125 % 60 = 5, shown as
            // "2:05".
            time.text = (int)timeCounter / 60 + ":" + ((int)timeCounter % 60).ToString("00");
        }
        
    }

    void GameOver()
    {
        
        Debug.Log("GameOver");
        // A tie sets neither sprite, so the image keeps whatever sprite it already had.
        if (Ps1.Livesp1 > Ps2.Livesp2)
        {
            winner.sprite = p1Win;
            

        }
        else if (Ps1.Livesp1 < Ps2.Livesp2)
        {
            winner.sprite = p2Win;
            

        }
        winner.gameObject.SetActive(true);
        // Calls die after 10 s, which reloads scene 0.
        Invoke("die", 10);
    }
}
