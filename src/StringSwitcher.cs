/*
 * While the Button is selected, each P1_horizontal press either picks between leftString and
 * rightString or steps a number within 1 to 11, and shows the result in the child Text. OnSelect
 * and OnDeselect set the flag that gates all of this. Every frame while selected, the current
 * value is sent to MenuController according to the switcher type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class StringSwitcher : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	private Button container;
	private Text text;
	private bool isActive;

	private bool boolValue;
	private int numValue=5;


	public enum SwitcherType
	{
		BOOLEAN, MODE, NUM
	}

	public MenuController menuController;

	public string leftString;
	public string rightString;
	public List<string> arrayStrings;
	public SwitcherType type;



	public void OnSelect(BaseEventData eventData)
	{
		isActive = true;
	}

	public void OnDeselect(BaseEventData eventData)
	{
		isActive = false;
	}

	private void Start()
	{
		container = GetComponent<Button>();
		text = GetComponentInChildren<Text>();
	}

	private void Update()
	{
		if (isActive)
		{
			if (type == SwitcherType.BOOLEAN || type == SwitcherType.MODE)
			{
				if (Input.GetButtonDown("P1_horizontal"))
				{
					// The cast truncates toward zero, so only a full 1 or -1 reading changes the
					// value; partial axis readings do nothing.
					int horizontal = (int)Input.GetAxis("P1_horizontal");
					Debug.Log("IsActive: " + type);
					if (horizontal == 1)
					{
						text.text = rightString;
						boolValue = true;
					}
					else if (horizontal == -1)
					{
						text.text = leftString;
						boolValue = false;
					}
				}
			}

			else if (type == SwitcherType.NUM)
			{
				if (Input.GetButtonDown("P1_horizontal"))
				{
					int horizontal = (int)Input.GetAxis("P1_horizontal");
					Debug.Log("IsActive: " + type);

					if (horizontal == 1)
					{
						// Keeps the value within 1 to 11, so a press past either end leaves it
						// unchanged.
						if(numValue < 11)
						{
							numValue++;
						}
					}
					else if (horizontal == -1)
					{
						if (numValue > 1)
						{
							numValue--;
						}
					}
					text.text = numValue.ToString();
				}
			}


			if (type == SwitcherType.BOOLEAN)
			{
				menuController.SetWindowed(boolValue);
			}

			if (type == SwitcherType.MODE)
			{
				// MODE sends the inverse, so choosing rightString passes false.
				menuController.ChangeGameMode(!boolValue);
			}

			if (type == SwitcherType.NUM)
			{
				menuController.ChangeNum(numValue);
			}
		}
	}


}
