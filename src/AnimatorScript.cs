/*
 * Forwards calls to ActiveItem, Interactions and Cork, and toggles the blocker object and the two
 * fish models.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using PROJECT.Scripts;

public class AnimatorScript : MonoBehaviour {

	public ActiveItem activeSlot;
	public Animator anim;
	public Interactions interaction;
	public Cork corkScript;
	public FirstPersonController fpc;
	public GameObject blocker;
	public Shark shark;
	public bool canTake;

	public void EnableItem() {
		activeSlot.EnableItem ();
	}

	public void DisableItem() {
		activeSlot.DisableItem ();
	}

	public void TakeFish() {
		corkScript.fish_1.SetActive (false);
		corkScript.fish_2.SetActive (true);

	}

	public void TakeFishEnd() {
		corkScript.fish_2.SetActive (false);
	}

	/// <summary>
	/// Ends a take: re-enables the first-person controller, clears canTake set by CanTake, drops
	/// Take and Place and shows the held item again.
	/// </summary>
	public void TakeEnd() {
		fpc.enabled = true;
		canTake = false;
		anim.SetBool ("Take", false);
		anim.SetBool ("Place", false);
		activeSlot.EnableItem();
	}

	public void CanTake() {
		canTake = true;
	}

	public void ActivateItem() {
		anim.SetBool("Idle", false);
		anim.SetBool("Hook", true);
	}

	public void SetButtons() {
		activeSlot.SetButtons();
	}

	public void Attack() {
		interaction.Attack();
	}

	public void Blocker() {
		blocker.SetActive(true);
	}

	public void UnBlocker() {
		blocker.SetActive(false);
	}
}
