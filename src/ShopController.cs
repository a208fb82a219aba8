using UnityEngine;
using AppStore;

/// <summary>
/// Purchases that change play. Only the experience booster is read, by CharacterStats.AddExp.
/// </summary>
public class ShopController : MonoBehaviour
{
	public static ShopController Instance;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// 2 while the store says the experience booster is bought, otherwise 1.
	/// </summary>
	public int GetExpirienceMultiplayer()
	{
		if (Store.IsBought("exp_booster"))
		{
			return 2;
		}
		return 1;
	}
}
