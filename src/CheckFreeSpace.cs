/*
 * Decides each frame whether a build preview (phantom) may be placed and shows the verdict. Update
 * combines trigger contacts collected in blockers, overlap-box tests chosen by the phantom's name
 * or type flags, and Check's count of the needed resources in the player's slots. It then tints
 * the phantom red or green and sets builder.canBuild and the can't-build button. Build removes the
 * needed quantities from the slots, emptying the smallest stacks first. OnEnable and OnDisable
 * reset the state and hide the preview between uses.
 */
using System.Collections.Generic;
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class CheckFreeSpace : MonoBehaviour
{
	public PhantomScript phantomScript;

	public bool intersected;

	/// <summary>
	/// The colliders in the trigger that block it; the place is free again once the last one leaves.
	/// </summary>
	private HashSet<Collider> blockers = new HashSet<Collider>();

	private bool check;

	private Interactions builder;

	public bool isCeil;

	public bool isPalmbox;

	public bool isFloor;

	public bool isBed;

	private Collider tempCol;

	/// <summary>
	/// Resource ids to spend, one or two; neededQs holds the matching quantities at the same index.
	/// </summary>
	public int[] neededIds;

	public int[] neededQs;

	private Pickable[] _slots;

	public int q1total;

	public int q2total;

	private Pickable slot1Lowest;

	private Pickable slot2Lowest;

	private int q1need;

	private int q2need;

	public bool haveSpace;

	public bool bttnAct;

	private Toggle tempToggle;

	private bool done;

	private bool gotRes;

	public GameObject buttonCanBuild;

	public GameObject buttonCantBuild;

	public float obX = 0.5f;

	public float obY = 0.5f;

	public float obZ = 1f;

	public int q1lowest = 999;

	public int q2lowest = 999;

	/// <summary>
	/// Fetched from SaveLoadManager once on first use and cached for later calls.
	/// </summary>
	private Pickable[] slots
	{
		get
		{
			if (_slots == null)
			{
				_slots = SaveLoadManager.Instance.playerSlots.ToArray();
			}
			return _slots;
		}
	}

	private void Start()
	{
		builder = GameObject.FindGameObjectWithTag("Player").GetComponent<Interactions>();
	}

	private void OnEnable()
	{
		foreach (MeshRenderer renderer in phantomScript.renderers)
		{
			if (!renderer.enabled)
			{
				renderer.enabled = true;
			}
			renderer.material.color = new Vector4(1f, 0f, 0f, 0.39215f);
		}
		// Clearing check means the first Update after enabling only arms it, so the red or green
		// verdict is drawn from the second frame on.
		check = false;
		intersected = false;
		blockers.Clear();
	}

	private void OnDisable()
	{
		foreach (MeshRenderer renderer in phantomScript.renderers)
		{
			if (renderer.enabled)
			{
				renderer.enabled = false;
			}
		}
		// Hiding the preview also withdraws permission to build.
		builder.canBuild = false;
	}

	private void OnTriggerEnter(Collider collision)
	{
		// Ceilings and palm boxes ignore trigger contacts and are judged only by their overlap
		// boxes in Update; water and raft colliders never block.
		if (!isCeil && !isPalmbox && !collision.transform.CompareTag("Water") && !collision.transform.CompareTag("Raft"))
		{
			intersected = true;
			blockers.Add(collision);
		}
		// For a wall, thorns do not block, so the earlier add is undone; for a net, thorns block.
		if (name == "wallPhantom" && collision.name == "thorns")
		{
			intersected = false;
			blockers.Remove(collision);
		}
		if (name == "netPhantom" && collision.name == "thorns")
		{
			intersected = true;
			blockers.Add(collision);
		}
	}

	private void Update()
	{
		if (name == "planksPhantom")
		{
			transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
			transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		// For these three phantoms intersected is overwritten here, discarding the trigger result.
		// Only a collider named "bed" blocks, found in a 0.2 by 2.5 by 2 box raised 1.25 and
		// turned with the phantom.
		if (name == "wallPhantom" || name == "doorPhantom" || name == "windowPhantom")
		{
			transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);
			Collider[] wallHits = Physics.OverlapBox(new Vector3(transform.position.x, transform.position.y + 1.25f, transform.position.z), new Vector3(0.1f, 1.25f, 1f), transform.rotation);
			int bedCount = 0;
			foreach (Collider wallHit in wallHits)
			{
				if (wallHit.name == "bed")
				{
					bedCount++;
				}
			}
			if (bedCount > 0)
			{
				intersected = true;
			}
			else
			{
				intersected = false;
			}
		}
		// Runs before the type checks below because they read gotRes.
		Check();
		if (isFloor)
		{
			// A 1 by 0.1 by 1 box; any thorns or web collider in it blocks a floor.
			Collider[] floorHits = Physics.OverlapBox(transform.position, new Vector3(0.5f, 0.05f, 0.5f));
			foreach (Collider floorHit in floorHits)
			{
				if (floorHit.name == "thorns" || floorHit.name == "web" || !gotRes)
				{
					intersected = true;
				}
			}
		}
		if (isBed)
		{
			// Half extents obX, obY and obZ give a 1 by 1 by 2 box by default, raised 0.485. A bed
			// is free only when exactly two colliders are floor or ceiling pieces and nothing else
			// is inside except the listed names, which are skipped.
			Collider[] bedHits = Physics.OverlapBox(new Vector3(transform.position.x, transform.position.y + 0.485f, transform.position.z), new Vector3(obX, obY, obZ), transform.rotation);
			int supportCount = 0;
			int obstacleCount = 0;
			foreach (Collider bedHit in bedHits)
			{
				if (bedHit)
				{
					if (bedHit.name == "Floor(Clone)" || bedHit.name == "Ceil(Clone)")
					{
						supportCount++;
						continue;
					}
				}
				if (bedHit && bedHit.name != "planks" && bedHit.name != "SpikesBlocker" && bedHit.name != "PropsSinker" && bedHit.name != "CharBlocker" && bedHit.name != "SharkSinker" && bedHit.name != "Trigger" && bedHit.name != "bedPhantom" && bedHit.name != "Jumper")
				{
					obstacleCount++;
				}
			}
			if (supportCount == 2 && obstacleCount == 0 && gotRes)
			{
				intersected = false;
			}
			else
			{
				intersected = true;
			}
		}
		if (isPalmbox)
		{
			// Any collider in the 1 by 2 by 1 box other than the palm box phantom itself blocks.
			Collider[] palmboxHits = Physics.OverlapBox(new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z), new Vector3(0.5f, 1f, 0.5f));
			foreach (Collider palmboxHit in palmboxHits)
			{
				if (palmboxHit.name != "palmboxPhantom" || !gotRes)
				{
					intersected = true;
				}
			}
		}
		if (isCeil)
		{
			// A ceiling is free when no palm box is in its 2.02 by 0.1 by 2.02 box and it touches
			// a column, wall, door or window, or more than two ceilings; three neighbouring
			// ceilings suffice, two do not.
			Collider[] ceilHits = Physics.OverlapBox(transform.position, new Vector3(1.01f, 0.05f, 1.01f));
			int columnCount = 0;
			int wallCount = 0;
			int ceilCount = 0;
			int doorCount = 0;
			int windowCount = 0;
			int palmBoxCount = 0;
			foreach (Collider ceilHit in ceilHits)
			{
				if (ceilHit.name == "Column(Clone)")
				{
					columnCount++;
				}
				if (ceilHit.name == "Wall(Clone)")
				{
					wallCount++;
				}
				if (ceilHit.name == "Ceil(Clone)")
				{
					ceilCount++;
				}
				if (ceilHit.name == "Door(Clone)")
				{
					doorCount++;
				}
				if (ceilHit.name == "Window(Clone)")
				{
					windowCount++;
				}
				if (ceilHit.name == "PalmBox(Clone)")
				{
					palmBoxCount++;
				}
			}
			if (palmBoxCount == 0 && (columnCount > 0 || wallCount > 0 || doorCount > 0 || windowCount > 0 || ceilCount > 2) && gotRes)
			{
				intersected = false;
			}
			else
			{
				intersected = true;
			}
		}
		// Missing resources block every piece type, whatever the checks above decided.
		if (!gotRes)
		{
			intersected = true;
		}
		if (check)
		{
			foreach (MeshRenderer renderer in phantomScript.renderers)
			{
				if (!renderer.enabled)
				{
					renderer.enabled = true;
				}
			}
			if (intersected)
			{
				foreach (MeshRenderer renderer in phantomScript.renderers)
				{
					renderer.material.color = new Vector4(1f, 0f, 0f, 0.39215f);
				}
				builder.canBuild = false;
				buttonCantBuild.SetActive(true);
			}
			else
			{
				foreach (MeshRenderer renderer in phantomScript.renderers)
				{
					renderer.material.color = new Vector4(0f, 1f, 0f, 0.39215f);
				}
				builder.canBuild = true;
				buttonCantBuild.SetActive(false);
			}
		}
		else
		{
			check = true;
		}
	}

	/// <summary>
	/// Sums the quantities of the needed ids over all slots and sets gotRes and bttnAct when every
	/// total reaches its required count. With neededIds {5} and neededQs {3}, stacks of 2 and 4 of
	/// id 5 give q1total 6, so gotRes is true. haveSpace is set when a slot is empty (id 0) or
	/// holds a needed id below its required count.
	/// </summary>
	public void Check()
	{
		q1total = 0;
		q2total = 0;
		foreach (Pickable pickable in slots)
		{
			if (pickable.propID[0] == neededIds[0])
			{
				q1total += pickable.quantity[0];
			}
			if (neededIds.Length > 1)
			{
				if (pickable.propID[0] == neededIds[1])
				{
					q2total += pickable.quantity[0];
				}
				if ((pickable.propID[0] == neededIds[0] && pickable.quantity[0] < neededQs[0]) || (pickable.propID[0] == neededIds[1] && pickable.quantity[0] < neededQs[1]) || pickable.propID[0] == 0)
				{
					haveSpace = true;
				}
			}
			else if ((pickable.propID[0] == neededIds[0] && pickable.quantity[0] < neededQs[0]) || pickable.propID[0] == 0)
			{
				haveSpace = true;
			}
		}
		if (neededIds.Length > 1)
		{
			// Either total falling short is enough to fail.
			if (q2total < neededQs[1] || q1total < neededQs[0] || (q2total < neededQs[1] && q1total < neededQs[0]))
			{
				gotRes = false;
				bttnAct = false;
				return;
			}
			gotRes = true;
		}
		else
		{
			if (q1total < neededQs[0])
			{
				gotRes = false;
				bttnAct = false;
				return;
			}
			gotRes = true;
		}
		bttnAct = true;
	}

	/// <summary>
	/// Expects Check to have found enough of each resource. Each pass of a loop finds the smallest
	/// remaining stack of the id and takes from it. With stacks of 2 and 4 and a need of 3, the
	/// stack of 2 is emptied, leaving a need of 1, and then the stack of 4 drops to 3.
	/// </summary>
	public void Build()
	{
		done = false;
		if (neededIds.Length == 1)
		{
			q1need = neededQs[0];
			while (q1need > 0)
			{
				// Reset before each search so the smallest stack is found anew.
				q1lowest = 999;
				foreach (Pickable pickable in slots)
				{
					if (pickable.propID[0] == neededIds[0])
					{
						if (pickable.quantity[0] < q1lowest)
						{
							q1lowest = pickable.quantity[0];
							slot1Lowest = pickable;
						}
					}
				}
				if (slot1Lowest.quantity[0] > q1need)
				{
					slot1Lowest.quantity[0] -= q1need;
					q1need = 0;
					continue;
				}
				q1need -= slot1Lowest.quantity[0];
				// An id, quantity and max stack of 0 mark the slot empty, which Check counts as
				// space.
				slot1Lowest.propID[0] = 0;
				slot1Lowest.quantity[0] = 0;
				slot1Lowest.maxStack[0] = 0;
			}
		}
		else
		{
			q1need = neededQs[0];
			q2need = neededQs[1];
			while (q1need > 0)
			{
				q1lowest = 999;
				foreach (Pickable pickable in slots)
				{
					if (pickable.propID[0] == neededIds[0])
					{
						if (pickable.quantity[0] < q1lowest)
						{
							q1lowest = pickable.quantity[0];
							slot1Lowest = pickable;
						}
					}
				}
				if (slot1Lowest.quantity[0] > q1need)
				{
					slot1Lowest.quantity[0] -= q1need;
					q1need = 0;
					continue;
				}
				q1need -= slot1Lowest.quantity[0];
				slot1Lowest.propID[0] = 0;
				slot1Lowest.quantity[0] = 0;
				slot1Lowest.maxStack[0] = 0;
			}
			// The second resource is taken the same way after the first is fully paid.
			while (q2need > 0)
			{
				q2lowest = 999;
				foreach (Pickable pickable in slots)
				{
					if (pickable.propID[0] == neededIds[1])
					{
						if (pickable.quantity[0] < q2lowest)
						{
							q2lowest = pickable.quantity[0];
							slot2Lowest = pickable;
						}
					}
				}
				if (slot2Lowest.quantity[0] > q2need)
				{
					slot2Lowest.quantity[0] -= q2need;
					q2need = 0;
					continue;
				}
				q2need -= slot2Lowest.quantity[0];
				slot2Lowest.propID[0] = 0;
				slot2Lowest.quantity[0] = 0;
				slot2Lowest.maxStack[0] = 0;
			}
		}
		q1lowest = 999;
		q2lowest = 999;
	}

	private void OnTriggerExit(Collider other)
	{
		// A collider destroyed in the trigger sends no exit, so it is dropped here as well.
		blockers.RemoveWhere(blocker => blocker == other || !blocker);
		// Ceilings keep their overlap-box verdict; other pieces become free when the last blocker
		// leaves.
		if (!isCeil && blockers.Count == 0)
		{
			intersected = false;
		}
	}
}
