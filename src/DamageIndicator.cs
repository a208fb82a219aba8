using UnityEngine;

/// <summary>
/// The hurt overlay. CharacterStats shows it on a frame that loses health and hides it on the next
/// steady frame.
/// </summary>
public class DamageIndicator : MonoBehaviour
{
	public GameObject overlay;

	public void Hurtness()
	{
		overlay.SetActive(true);
	}

	public void Safeness()
	{
		overlay.SetActive(false);
	}
}
