/*
 * Refreshes the HUD text every frame from the player scripts cached in Start; the data
 * controller's mode decides whether the counters read as lives or as score.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour {

    // Use this for initialization
    public GameObject Player1;
    public GameObject Player2;
    public GameObject Manager;
    private PlayerScript Ps1;
    private PlayerScript2 Ps2;
    public DataController dataController;


    public Text Lives1;
    public Text Lives2;
    public Text Ammo1;
    public Text Ammo2;
    public Text Health1;
    public Text Health2;
    public Text Name1;
    public Text Name2;

    public int iLives1, iLives2;
    public int iAmmo1, iAmmo2;
    public int iHealth1, iHealth2;

    void Start () {
        dataController = GameObject.FindGameObjectWithTag("DataController").GetComponent<DataController>();
        Ps1 = Player1.GetComponent<PlayerScript>();
        Ps2 = Player2.GetComponent<PlayerScript2>();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("enter");
        // In time-attack mode the lives counters hold scores, so the same values are shown under a
        // different label.
        if (dataController.gameModeTimeAttack)
        {
            Debug.Log("enter22");
            Lives1.text = "Score: " + Ps1.Livesp1;
            
            Lives2.text = "Score: " + Ps2.Livesp2;
        }
        else
        {
            Debug.Log("enter333");
            Lives1.text = "Lives " + Ps1.Livesp1;
            Lives2.text = "Lives " + Ps2.Livesp2;
        }

        // An ammo value of -1 means no ammo weapon, as set on respawn by Manager, and is shown as
        // dashes.
        if (Ps1.ammop1 != -1)
        {
            Ammo1.text = "Ammo: " + Ps1.ammop1;
        }
        else
        {
            Ammo1.text = "Ammo: --";
        }

        if (Ps2.ammop2 != -1)
        {
            Ammo2.text = "Ammo: " + Ps2.ammop2;
        }
        else
        {
            Ammo2.text = "Ammo: --";
        }
    }
}
