using UnityEngine;

/// <summary>
/// Carries the menu's choices (characters, mode and number) into the stage; it lives on through
/// the scene load.
/// </summary>
public class DataController : MonoBehaviour {
    public int p1Character;
    public int p2Character;
    public bool gameModeTimeAttack;
    public int num;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
