/*
 * While its button is selected, steps through scenario previews with player one's horizontal
 * input, clamped at the ends of the list, and sends the matching scene name to MenuController.
 * Until the first step, MenuController keeps its own default scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class ScenarioSwitcher : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public Image container;
    private bool isActive = false;
    private int current = 0;

    public MenuController menuController;
    public List<Sprite> arrayImages;
    /// <summary>
    /// Indexed in step with arrayImages, so it needs at least as many entries.
    /// </summary>
    public List<string> arraySceneNames;

    public void OnSelect(BaseEventData eventData)
    {
        isActive = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isActive = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            if (Input.GetButtonDown("P1_horizontal"))
            {
                int moveInput = (int)Input.GetAxis("P1_horizontal");
                Debug.Log("current: " + current);
                if (moveInput == 1)
                {
                    // Stops at the ends instead of wrapping: with three entries, current stays at
                    // 2 on further right presses.
                    if (current < arrayImages.Count - 1)
                    {
                        current++;
                    }
                }
                else if (moveInput == -1)
                {
                    if (current > 0)
                    {
                        current--;
                    }
                }
                container.sprite = arrayImages[current];
                menuController.SetSceneName(arraySceneNames[current]);
            }
        }
    }
}
