using UnityEngine;

/// <summary>
/// On the held hook model, which ActiveItem shows for item 11. The tutorial reads inHand.
/// </summary>
public class Hook : MonoBehaviour
{
	public bool inHand;

	private void OnEnable()
	{
		inHand = true;
	}

	private void OnDisable()
	{
		inHand = false;
	}
}
