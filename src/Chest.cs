/*
 * Saves and loads a chest's slots with ES2 under keys suffixed by chestId. Four parallel lists
 * hold each slot's id, condition, quantity and max stack at the slot's index; LoadData copies them
 * into the slots, and SaveData copies the slots back before writing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour
{
	public int chestId;

	public List<Pickable> slots;

	public List<int> IDs;

	public List<int> conds;

	public List<int> quants;

	public List<int> stacks;

	public void LoadData()
	{
		// Without a saved id list nothing loads and the slots keep their values; the other three
		// lists are assumed to be saved alongside it.
		if (ES2.Exists("IDs_" + chestId))
		{
			IDs = ES2.LoadList<int>("IDs_" + chestId);
			conds = ES2.LoadList<int>("Conds_" + chestId);
			quants = ES2.LoadList<int>("Quants_" + chestId);
			stacks = ES2.LoadList<int>("Stacks_" + chestId);
			int index = 0;
			foreach (Pickable slot in slots)
			{
				slot.propID[0] = IDs[index];
				slot.propCond[0] = conds[index];
				slot.quantity[0] = quants[index];
				slot.maxStack[0] = stacks[index];
				index++;
			}
		}
	}

	/// <summary>
	/// Writes into existing entries, so each list must already have one entry per slot.
	/// </summary>
	public void UpdateData()
	{
		int index = 0;
		foreach (Pickable slot in slots)
		{
			IDs[index] = slot.propID[0];
			conds[index] = slot.propCond[0];
			quants[index] = slot.quantity[0];
			stacks[index] = slot.maxStack[0];
			index++;
		}
	}

	public void SaveData()
	{
		UpdateData();
		ES2.Save(IDs, "IDs_" + chestId);
		ES2.Save(conds, "Conds_" + chestId);
		ES2.Save(quants, "Quants_" + chestId);
		ES2.Save(stacks, "Stacks_" + chestId);
	}
}
