/*
 * Checks whether the player's slots hold enough of one or two ingredients, and room for the
 * result, then removes those ingredients when crafting. Start copies the slot list from
 * SaveLoadManager. Check totals the quantities at index 0 and sets bttnAct. Craft takes the
 * amounts from the smallest stacks first, then runs Check again with the last toggle.
 */
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class BuildingScript : MonoBehaviour {

	public int[] neededIds;
	public int[] neededQs;
	Pickable[] slots;
	public int q1total = 0;
	public int q2total = 0;
	Pickable slot1Lowest;
	Pickable slot2Lowest;
	public int q1lowest = 999;
	public int q2lowest = 999;
	int q1need = 0;
	int q2need = 0;
	public bool haveSpace = false;
	public bool bttnAct;
	private Toggle tempToggle;
	private bool done;

	// Use this for initialization
	void Start () {
		slots = SaveLoadManager.Instance.playerSlots.ToArray();
	}
	
	public void Check (Toggle toggle) {
		// A null toggle skips this test; only an existing toggle that is off turns the button off.
		if (toggle && !toggle.isOn) {
			bttnAct = false;
			return;
		}
		q1total = 0;
		q2total = 0;
		haveSpace = false;
		bttnAct = false;
		tempToggle = toggle;
		foreach (Pickable slot in slots) 
		{
			if (slot.propID[0] == neededIds [0])
				q1total += slot.quantity[0];
			
			if (neededIds.Length > 1) 
			{
				if (slot.propID[0] == neededIds [1])
					q2total += slot.quantity[0];

				// There is room when any slot is empty or holds a needed id below its amount.
				// Example: need 4, stacks of 3 and 2 give q1total 5 and haveSpace true, so bttnAct
				// becomes true.
				if ((slot.propID[0] == neededIds [0] && slot.quantity[0] < neededQs [0] ) || ( slot.propID[0] == neededIds [1] && slot.quantity[0] < neededQs[1] ) || slot.propID[0] == 0 )
					haveSpace = true;
				
			} 
			else 
			{
				if ((slot.propID[0] == neededIds[0] && slot.quantity[0] < neededQs[0] ) || slot.propID[0] == 0 )
					haveSpace = true;
			}
			
			
		}

		// When materials are short this returns early with the button off.
		if (neededIds.Length > 1) 
		{
			if (q2total < neededQs[1] || q1total < neededQs [0] || (q2total < neededQs[1] && q1total < neededQs [0] ))
				return;
		} 
		else 
		{
			if (q1total < neededQs [0])
				return;
		}
		if (!haveSpace) 
		{
			bttnAct = false;
		} 
		else 
		{
			bttnAct = true;
		}

	}

	public void Craft() 
	{
		done = false;
		if (neededIds.Length == 1) 
		{
			q1need = neededQs [0];
			// Each pass empties or reduces the smallest matching stack. Example: need 4 with
			// stacks 3 and 2: the 2 is cleared (need 2), then the 3 drops to 1. The loop ends only
			// at zero need, so it relies on totals Check confirmed.
			while (q1need > 0) 
			{
				q1lowest = 999;
				foreach (Pickable slot in slots) 
				{
					if (slot.propID[0] == neededIds [0]) 
					{
						if (slot.quantity[0] < q1lowest) 
						{
							q1lowest = slot.quantity[0];
							slot1Lowest = slot;
						}
					}
				}
				if (slot1Lowest.quantity[0] > q1need) 
				{
					slot1Lowest.quantity[0] -= q1need;
					q1need = 0;
				} 
				else 
				{
					q1need -= slot1Lowest.quantity[0];
					
					slot1Lowest.propID[0] = 0;
					slot1Lowest.quantity[0] = 0;


					
					slot1Lowest.maxStack[0] = 0;
				}

			}
		} 
		else 
		{
			q1need = neededQs [0];
			q2need = neededQs [1];
			
			while (q1need > 0) 
			{
				q1lowest = 999;
				foreach (Pickable slot in slots) 
				{
					if (slot.propID[0] == neededIds [0]) 
					{
						if (slot.quantity[0] < q1lowest) 
						{
							q1lowest = slot.quantity[0];
							slot1Lowest = slot;
						}
					}
				}
				if (slot1Lowest.quantity[0] > q1need) 
				{
					slot1Lowest.quantity[0] -= q1need;
					q1need = 0;
				} 
				else 
				{
					q1need -= slot1Lowest.quantity[0];
				
					slot1Lowest.propID[0] = 0;
					slot1Lowest.quantity[0] = 0;

					slot1Lowest.maxStack[0] = 0;
				}

			}


			while (q2need > 0) 
			{
				q2lowest = 999;
				foreach(Pickable slot in slots)
				{
				if (slot.propID[0] == neededIds [1]) 
					{
						if (slot.quantity[0] < q2lowest) 
						{
							q2lowest = slot.quantity[0];
							slot2Lowest = slot;
						}
					}
				}
				if (slot2Lowest.quantity[0] > q2need) 
				{
					slot2Lowest.quantity[0] -= q2need;
					q2need = 0;
				} 
				else 
				{
					q2need -= slot2Lowest.quantity[0];
					
					slot2Lowest.propID[0] = 0;
					slot2Lowest.quantity[0] = 0;

					slot2Lowest.maxStack[0] = 0;
				}
				
			}
		}


		// Counters are reset so the Check below starts from zero.
		bttnAct = false;
		haveSpace = false;
		q1total = 0;
		q2total = 0;
		q1lowest = 999;
		q2lowest = 999;
		q1need = 0;
		q2need = 0;

		Check (tempToggle);
	}


	/// <summary>
	/// Returns the matching slot with the smallest quantity, the first found on ties, or null when
	/// none match.
	/// </summary>
	public Pickable FindLowest(int idx) 
	{
		Pickable temp = null;
		int lowest = 999;
		foreach (Pickable slot in slots) 
		{
			if (slot.propID[0] == neededIds [idx]) 
			{
				if (slot.quantity[0] < lowest) 
				{
					lowest = slot.quantity[0];
					temp = slot;
				}
			}
		}
		return temp;
	}
}
