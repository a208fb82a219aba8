using UnityEngine;

/// <summary>
/// On a build preview. CheckFreeSpace tints these renderers and BuildTrigger hides them.
/// </summary>
public class PhantomScript : MonoBehaviour
{
	public MeshRenderer[] renderers;
}
