/*
 * Each frame, shows the listed objects only while the town water switcher manager's state matches
 * the chosen state, and hides them otherwise.
 */
using System.Collections.Generic;
using ToyBoxHHH;
using UnityEngine;

public class VisibleTownWaterSwitch : MonoBehaviour
{
	public List<GameObject> toggleVisibility = new List<GameObject>();

	[EnumButtons(false)]
	public TownWaterSwitcherManager.States visibilityState;

	private void Update()
	{
		for (int i = 0; i < toggleVisibility.Count; i++)
		{
			toggleVisibility[i].SetActive(TownWaterSwitcherManager.instance.state == visibilityState);
		}
	}
}
