/*
 * Shows one held item object and its action buttons according to the item id at index 0 of the
 * selected slot. SetActiveSlot calls SwitchItem when the slot or id changes. SwitchItem clears a
 * set Hook or Spear flag, or calls EnableItem when neither is set. DamageItem wears the item down,
 * and CheckCondition empties the slot once condition falls below 1.
 */
using UnityEngine;
using PROJECT.Scripts;

public class ActiveItem : MonoBehaviour {
	public GameObject[] items;
	public Interactions interactions;
	public Pickable theirSlot;
	public MyId itemHolder;
	public Animator anim;
	public GameObject[] actionButtons;
	GameObject prevButton;
	private Pickable lastSlot;
	private int lastId;
	private int lastCond;
	/// <summary>
	/// Set by SwitchItem and never cleared in this class, so EnableItem does nothing until a first
	/// switch.
	/// </summary>
	private bool doOnce;

	public GUI_manager guiManager;

	public void SetActiveSlot(Pickable slot, MyId script)
	{
		theirSlot = slot;
		itemHolder = script;
		// Re-selecting the same slot with the same id only refreshes the cached values below.
		if(theirSlot != lastSlot || lastId != theirSlot.propID[0])
		{
			SwitchItem ();
		}

		lastSlot = theirSlot;
		lastId = theirSlot.propID[0];
		lastCond = theirSlot.propCond[0];

	}

	public void EnableItem()
	{
		if(!doOnce)
			return;
		if(theirSlot.propID[0] == 0)
		{
			foreach(GameObject item in items)
			{
				if(item.activeSelf)
					item.SetActive(false);
			}

		}

		// Everything is hidden first, so at most one item ends up active; ids without a case,
		// including 0, leave all hidden.
		foreach(GameObject item in items)
		{
			if(item.activeSelf)
				item.SetActive(false);
		}

		// Ids 11, 12, 13 and 34 show items 0, 1, 2 and 4 with Hook; 19 shows item 3 with Spear.
		switch(theirSlot.propID[0])
			{
			case 11:
				if(!items[0].activeSelf)
				{
					items[0].SetActive(true);
					anim.SetBool("Hook", true);
					anim.SetBool("Spear", false);
				}

				break;
			case 12:
				if(!items[1].activeSelf)
				{
					items[1].SetActive(true);
					anim.SetBool("Hook", true);
					anim.SetBool("Spear", false);
				}
				break;
			case 13:
				if(!items[2].activeSelf)
				{
					items[2].SetActive(true);
					anim.SetBool("Hook", true);
					anim.SetBool("Spear", false);
				}
				break;
			case 19:
				if(!items[3].activeSelf)
				{
					items[3].SetActive(true);
					anim.SetBool("Spear", true);
					anim.SetBool("Hook", false);
				}
				break;
			case 34:
				if(!items[4].activeSelf)
				{
					items[4].SetActive(true);
					anim.SetBool("Hook", true);
					anim.SetBool("Spear", false);
				}
				break;

		}
		
	}

	public void SwitchItem()
	{
		doOnce = true;
		// On the Hook or Spear path EnableItem is not called here; AnimatorScript.EnableItem also
		// reaches it.
		if(anim.GetBool ("Hook"))
		{
			foreach(GameObject but in actionButtons)
				but.SetActive(false);
			if(interactions.buildMode){
				interactions.BuildOff();
			}
			anim.SetBool ("Hook", false);
		}
		else if(anim.GetBool ("Spear"))
		{
			foreach(GameObject but in actionButtons)
				but.SetActive(false);
			anim.SetBool ("Spear", false);
		}
		else 
		{
			EnableItem ();
		}
	}

	public void DisableItem()
	{
		if(theirSlot.propID[0] == 0)
			return;
		foreach(GameObject item in items)
		{
			anim.SetBool ("Hook", false);
			anim.SetBool ("Spear", false);
			item.SetActive(false);
		}
		itemHolder.SetID_in_that_cell();

	}

	public void DestroyItem()
	{
		if(theirSlot.propID[0] == 12)
		{
			interactions.BuildOff();
		}
		foreach(GameObject item in items)
		{
			anim.SetBool("Hook", false);
			anim.SetBool("Spear", false);
			item.SetActive(false);
		}
		itemHolder.SetID_in_that_cell();
		SetButtons ();
	}

	public void CheckCondition()
	{
		// Example: id 12 at condition 5 loses 6 in DamageItem, reaching -1, so the slot is zeroed
		// here.
		if(theirSlot.propCond[0] < 1)
		{
			if(theirSlot.propID[0] == 34 || theirSlot.propID[0] == 11)
			{
				guiManager.GUI_BotPanel(true);
			}
			// DestroyItem runs after the slot is emptied, so a broken hammer leaves build mode here.
			if(theirSlot.propID[0] == 12)
			{
				interactions.BuildOff();
			}
			theirSlot.propID[0] = 0;
			theirSlot.quantity[0] = 0;
			theirSlot.maxStack[0] = 0;
			theirSlot.propCond [0] = 0;

			DestroyItem();
		}
	}

	public void SetButtons()
	{
		foreach(GameObject but in actionButtons)
		{
			if(but)
			{
				but.SetActive(false);
			}
		}
		// Only ids 11, 12 and 19 get a button (indices 1, 2 and 7); index 0 belongs to
		// ActionTakeStart and ActionTakeEnd.
		switch(theirSlot.propID[0])
		{
		case 11:
			actionButtons[1].SetActive(true);
			break;
		case 12:
			actionButtons[2].SetActive(true);
			break;
		case 19:
			actionButtons[7].SetActive(true);
			break;

		}

	}

	public void ActionTakeStart()
	{
		actionButtons[0].SetActive(true);
	}

	public void ActionTakeEnd()
	{
		actionButtons[0].SetActive(false);
	}

	public void DamageItem()
	{
		switch(theirSlot.propID[0])
		{
		case 8:
			theirSlot.propCond[0] -= 3;
			break;
		case 11:
			theirSlot.propCond[0] -= 2;
			break;
		case 12:
			theirSlot.propCond[0] -= 6;
			break;
		case 13:
			theirSlot.propCond[0] -= 6;
			break;
		case 19:
			theirSlot.propCond[0] -= 4;
			break;
		case 34:
			theirSlot.propCond[0] -= 6;
			break;
		}
		CheckCondition();
		// When the item broke, DestroyItem already called this, so it runs twice.
		itemHolder.SetID_in_that_cell();
	}

}
