/*
 * While its button is selected, cycles character portraits with player one's horizontal input,
 * skipping the index the other switcher holds, and reports each pick to MenuController.
 * EventSystem select and deselect events set isActive, so only the focused switcher reacts. Each
 * switcher reads the other's current, so otherPlayer must point at the opposite switcher.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class PlayerSwitcher : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public Image container;
    private bool isActive = false;
    [HideInInspector]
    public int current = 0;
    public bool firstPlayer = false;

    public MenuController menuController;
    public List<Sprite> arrayImages;

    public PlayerSwitcher otherPlayer;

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
        // The first player starts at 0 and the second at 1, so arrayImages needs at least two
        // sprites and the starting picks never collide.
        if (firstPlayer)
        {
            current = 0;
            menuController.SetPlayerCharacter(firstPlayer, current);
        }
        else
        {
            current = 1;
            menuController.SetPlayerCharacter(firstPlayer, current);
        }
        container.sprite = arrayImages[current];
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            if (Input.GetButtonDown("P1_horizontal"))
            {
                // The axis value is truncated, so only a full ±1 moves the pick; a partial value
                // leaves current unchanged but still sends it again.
                int moveInput = (int)Input.GetAxis("P1_horizontal");
                //verificar se o outro character possue o personagem para o qual vai ser trocado
                //mover para o personagem de acordo
                Debug.Log("current: " + current);
                if (moveInput == 1)
                {
                    if (current < arrayImages.Count - 1)
                    {
                        if (otherPlayer.current != current + 1)
                        {
                            current = current + 1;
                        }
                        else
                        {
                            // If the next index is taken, the pick jumps two when that fits. With
                            // four sprites, current at 2 and the other player at 3, neither step
                            // fits and current stays at 2.
                            if (current < arrayImages.Count - 2)
                            {
                                current = current + 2;
                            }
                        }
                    }
                }
                else if (moveInput == -1)
                {
                    if (current > 0)
                    {
                        if (otherPlayer.current != current - 1)
                        {
                            current = current - 1;
                        }
                        else
                        {
                            if (current - 2 >= 0)
                            {
                                current = current - 2;
                            }
                        }
                    }
                }
                container.sprite = arrayImages[current];
                menuController.SetPlayerCharacter(firstPlayer, current);
            }
        }
    }
}
