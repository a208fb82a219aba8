/*
 * Binds the chest UI cells to the chest the player is interacting with, cell i to slot i, and
 * refreshes them.
 */
using PROJECT.Scripts;
using UnityEngine;

public class ChestCells : MonoBehaviour
{
	public MyId[] myIdScripts;

	public Interactions actionsScript;

	private Chest chest;

	public void OpenChest()
	{
		chest = actionsScript.chest;
		int index = 0;
		foreach (MyId myId in myIdScripts)
		{
			myId.slot = chest.slots[index];
			myId.enabled = true;
			index++;
		}
		MyIdEnable();
	}

	public void MyIdEnable()
	{
		foreach (MyId myId in myIdScripts)
		{
			myId.enabled = true;
			myId.SetID_in_that_cell();
		}
	}

	/// <summary>
	/// Uses the chest set by OpenChest, so OpenChest must run first.
	/// </summary>
	public void SaveData()
	{
		chest.SaveData();
	}
}
