// Stands in for Unity Standard Assets' FirstPersonController. The scripts only switch it on and off
// through enabled; it moves nothing.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
    }
}
