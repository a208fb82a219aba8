// Part of the plain stand-in for the Unity engine (UI): event-system types, own code written from the callers.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components; a MonoBehaviour as in the engine.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>Data of a pointer event; the host or a test passes it to OnPointerClick.</summary>
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
