using UnityEngine;
using FMODUnity;

/// <summary>
/// Swims toward the player. Reaching the raft, it starts its attack music and shows the shark
/// indicator; respawning stops the music and hides the indicator.
/// </summary>
public class Shark : MonoBehaviour
{
	public static GameObject sharkIndi;

	public GameObject indicator;

	public Transform player;

	public float speed = 2f;

	[EventRef]
	public string FMODEvent_attack;
	static FMOD.Studio.EventInstance FMODEventInstance_attack;

	private void Awake()
	{
		sharkIndi = indicator;
		FMODEventInstance_attack = RuntimeManager.CreateInstance(FMODEvent_attack);
	}

	private void Update()
	{
		// Keeps its own depth and closes in on the player's x and z.
		Vector3 target = new Vector3(player.position.x, transform.position.y, player.position.z);
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Each raft piece it touches sends this; only the first one after the indicator was hidden
		// starts the attack.
		if (other.CompareTag("Raft") && !sharkIndi.activeSelf)
		{
			FMODEventInstance_attack.start();
			sharkIndi.SetActive(true);
		}
	}

	public static void StopMusic()
	{
		FMODEventInstance_attack.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
	}
}
