using UnityEngine;

namespace PROJECT.Scripts
{
	/// <summary>
	/// On the object tagged "Player". Holds the build-mode state and the chest in use, and turns the
	/// strike animation event into wear on the held tool.
	/// </summary>
	public class Interactions : MonoBehaviour
	{
		/// <summary>
		/// True while the player sleeps; a water maker holds its timer meanwhile.
		/// </summary>
		public static bool isSleeping;

		/// <summary>
		/// The chest being used. ChestCells binds its cells to this chest's slots.
		/// </summary>
		public Chest chest;

		public bool buildMode;

		/// <summary>
		/// Set by the CheckFreeSpace of the phantom being placed.
		/// </summary>
		public bool canBuild;

		public BuildTrigger buildTrigger;

		public ActiveItem activeItem;

		/// <summary>
		/// Leaves build mode and puts the shown phantom away.
		/// </summary>
		public void BuildOff()
		{
			buildMode = false;
			canBuild = false;
			buildTrigger.Deactivate();
		}

		/// <summary>
		/// Sent by the strike animation; each strike wears the held tool.
		/// </summary>
		public void Attack()
		{
			activeItem.DamageItem();
		}
	}
}
