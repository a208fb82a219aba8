/*
 * Remembers which toggle was on and turns it back on whenever this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildMenuToggleEnabler : MonoBehaviour
{
	public Toggle[] toggles;
	private int activToggleId;
	private void OnEnable ()
	{
		toggles [activToggleId].isOn = true;
	}

	public void Remember ()
	{
		int id = 0;
		foreach (Toggle toggle in toggles) 
		{
			// If several are on, the last one wins.
			if (toggle.isOn)
				activToggleId = id;
			id++;
		}
	}
}
