using UnityEngine;

/// <summary>
/// On the child "Box" of a palm box. Besides what SaveLoadManager stores in its lists, the box keeps
/// its coconuts' sizes under keys named from boxId, so a part-grown coconut resumes after loading.
/// </summary>
public class PalmBox : MonoBehaviour
{
	public bool wet;

	public bool gotDirt;

	public bool gotSeeds;

	public float currAnimTime;

	/// <summary>
	/// The box's own id, which names its keys. SaveLoadManager sets it before Load.
	/// </summary>
	public int boxId;

	/// <summary>
	/// The box's coconuts in key order: entry 0 is kept under "_Nut_1_Size".
	/// </summary>
	public Coconut[] coconuts;

	/// <summary>
	/// The mode prefix SaveLoadManager puts in front of its keys.
	/// </summary>
	private string folder
	{
		get
		{
			return SaveLoadManager.isCreative ? "creative_" : string.Empty;
		}
	}

	/// <summary>
	/// Restores the sizes that were saved, then starts the coconuts growing when the box has dirt
	/// and seeds.
	/// </summary>
	public void Load()
	{
		for (int i = 0; i < coconuts.Length; i++)
		{
			if (ES2.Exists(folder + boxId + "_Nut_" + (i + 1) + "_Size"))
			{
				coconuts[i].currSize = ES2.Load<float>(folder + boxId + "_Nut_" + (i + 1) + "_Size");
			}
		}
		if (gotDirt && gotSeeds)
		{
			foreach (Coconut coconut in coconuts)
			{
				coconut.Begingrow();
			}
		}
	}

	/// <summary>
	/// Called by SaveLoadManager whenever it saves the palm boxes.
	/// </summary>
	public void Save()
	{
		for (int i = 0; i < coconuts.Length; i++)
		{
			ES2.Save(coconuts[i].currSize, folder + boxId + "_Nut_" + (i + 1) + "_Size");
		}
	}
}
