using UnityEngine;

/// <summary>
/// On every floor, stairs and ceiling. id comes from SaveLoadManager's shared counter, and the
/// pieces placed on this one store it as their parent id.
/// </summary>
public class Floor : MonoBehaviour
{
	public int id;

	public float health;

	/// <summary>
	/// Removes a ceiling that has lost its support, by the rule CheckFreeSpace uses for placing one:
	/// a column, wall, door or window within its box, or more than two ceilings. A supported
	/// ceiling stays.
	/// </summary>
	public void CheckSupport()
	{
		Collider[] ceilHits = Physics.OverlapBox(transform.position, new Vector3(1.01f, 0.05f, 1.01f));
		int supportCount = 0;
		int ceilCount = 0;
		foreach (Collider ceilHit in ceilHits)
		{
			if (ceilHit.name == "Column(Clone)" || ceilHit.name == "Wall(Clone)" || ceilHit.name == "Door(Clone)" || ceilHit.name == "Window(Clone)")
			{
				supportCount++;
			}
			// This ceiling's own collider is in the box too; a phantom's never is, so it is left
			// out of the count.
			if (ceilHit.name == "Ceil(Clone)" && ceilHit.transform != transform)
			{
				ceilCount++;
			}
		}
		if (supportCount == 0 && ceilCount <= 2)
		{
			SaveLoadManager.Instance.RemoveBuildable(gameObject);
		}
	}
}
