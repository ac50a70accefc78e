/*
 * Holds the main menu's settings and applies them through Unity: sliders drive the volume, the
 * quality level and one of five fixed 16:9 resolutions. Character, scene, game mode and num picks
 * arrive from UI events and are cached in fields. Start sets default values on the sliders, the
 * menu song and the screen. LoadLevel copies the cached picks into dataController and then loads
 * the chosen scene, so dataController must be assigned before it runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

    /// <summary>
    /// Screen.SetResolution receives the inverse of this flag as its full-screen argument, so false
    /// means full screen.
    /// </summary>
    private bool isWindowed = false;
    /// <summary>
    /// Kept between calls so SetWindowed reapplies the last chosen size; 1280 x 720 matches
    /// resolution slider level 2.
    /// </summary>
    private int width = 1280;
    private int height = 720;

    //quality
    private int quality = 2;

    private string sceneName = "JamGame";
    /// <summary>
    /// The defaults 0 and 1 match the indices that PlayerSwitcher reports from its Start.
    /// </summary>
    private int player1 = 0;
    private int player2 = 1;

    private bool gameModeTimeAttack = true;
    private int num = 5;

    //Configs
    public Slider volumeSlider;
    public Slider resolutionSlider;
    public Slider qualitySlider;

    //song
    private AudioSource menuSong;

    //DataController
    public DataController dataController;

    // Use this for initialization
    void Start()
    {
        menuSong = GetComponent<AudioSource>();

        string[] names = QualitySettings.names;
        int arrayLength = names.Length;

        //volume
        volumeSlider.value = 5;
        // Matches ChangeVolume's mapping: a slider value of 5 divided by 10 gives 0.5.
        menuSong.volume = 0.5f;

        //QUALITY
        Debug.Log("names.Length " + names.Length);
        qualitySlider.maxValue = arrayLength - 1;
        // Integer division picks the middle level: with six quality names the slider spans 0 to 5
        // and starts at 3.
        qualitySlider.value = arrayLength / 2;
        QualitySettings.SetQualityLevel(arrayLength / 2, true);

        //RESOLUTION
        resolutionSlider.value = 2;
        Screen.SetResolution(width, height, !isWindowed);
    }

    void Update()
    {

    }

    public void ExitGame()
    {
        Debug.Log("Exit Game");
        Application.Quit();
    }

    public void LoadLevel()
    {
        Debug.Log("Load Level: " + sceneName);
        dataController.p1Character = player1;
        dataController.p2Character = player2;
        dataController.gameModeTimeAttack = gameModeTimeAttack;
        dataController.num = num;
        SceneManager.LoadScene(sceneName);
    }

    public void SetWindowed(bool boolean)
    {
        isWindowed = boolean;
        Debug.Log("Set Windowed: " + isWindowed);
        Screen.SetResolution(width, height, !isWindowed);
    }

    public void ChangeGameMode(bool isTimeAttack){
        gameModeTimeAttack = isTimeAttack;
    }

    public void ChangeNum(int num){
        this.num = num;
    }

    public void ChangeResolution()
    {
        // Levels 0 to 4 map to sizes from 640x360 up to 1920x1080; any other value falls to
        // default, so the previous size is reapplied.
        int resolutionLevel = (int)resolutionSlider.value;
        Debug.Log("Change Resolution level: " + resolutionLevel);
        switch (resolutionLevel)
        {
            case 0:
                width = 640;
                height = 360;
                break;
            case 1:
                width = 960;
                height = 540;
                break;
            case 2:
                width = 1280;
                height = 720;
                break;
            case 3:
                width = 1600;
                height = 900;
                break;
            case 4:
                width = 1920;
                height = 1080;
                break;
            default:
                break;
        }
        Debug.Log("Change Resolution: " + width + " x " + height);
        Screen.SetResolution(width, height, !isWindowed);
    }

    public void ChangeQuality()
    {
        int qualityLevel = (int)qualitySlider.value;
        Debug.Log("Change Quality: " + qualityLevel);
        quality = qualityLevel;
        QualitySettings.SetQualityLevel(quality, true);
    }

    public void ChangeVolume()
    {
        int sliderValue = (int)volumeSlider.value;
        Debug.Log("Change Volume: " + sliderValue);
        // The slider value is truncated to an int and then scaled by a tenth, so 7 gives 0.7.
        menuSong.volume = sliderValue / 10f;
    }

    public void SetSceneName(string newSceneName)
    {
        sceneName = newSceneName;
    }

    /// <summary>
    /// firstPlayer chooses which of the two slots is overwritten; the value is not checked against
    /// the other slot.
    /// </summary>
    public void SetPlayerCharacter(bool firstPlayer, int index)
    {
        if (firstPlayer)
        {
            player1 = index;
        }
        else
        {
            player2 = index;
        }

    }
}
