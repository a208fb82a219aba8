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
		GameObject[] rafts = GameObject.FindGameObjectsWithTag("Ceil");
		foreach (GameObject raft in rafts)
		{
			if (raft && raft.name == "Ceil(Clone)")
			{
				raft.GetComponent<Floor>().CheckSupport();
			}
			// Meeting the last raft object marks one finished pass and queues the next pass.
			if (raft == rafts[rafts.Length - 1])
			{
				numOfChecks++;
				checkNow = true;
			}
		}
	}
}
