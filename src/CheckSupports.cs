using UnityEngine;

public class CheckSupports : MonoBehaviour
{
	public bool checkNow;

	public int numOfChecks;

	public bool runInEditMode;

	private void Update()
	{
		// The support check runs three times in a row, one pass per frame, and then stops until
		// checkNow is set again.
		if (numOfChecks == 3)
		{
			numOfChecks = 0;
			checkNow = false;
		}
		if (checkNow)
		{
			CheckNow();
		}
	}

	public void CheckNow()
	{
		checkNow = false;
		GameObject[] ceils = GameObject.FindGameObjectsWithTag("Ceil");
		foreach (GameObject ceil in ceils)
		{
			if (ceil && ceil.name == "Ceil(Clone)")
			{
				ceil.GetComponent<Floor>().CheckSupport();
			}
			// Meeting the last ceiling marks one finished pass and queues the next pass.
			if (ceil == ceils[ceils.Length - 1])
			{
				numOfChecks++;
				checkNow = true;
			}
		}
	}
}
