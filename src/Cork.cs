using UnityEngine;

/// <summary>
/// The fishing float. AnimatorScript switches its fish models while a catch is taken.
/// </summary>
public class Cork : MonoBehaviour
{
	public GameObject fish_1;

	public GameObject fish_2;
}
