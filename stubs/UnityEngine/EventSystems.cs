// Stands in for Unity's event system (UnityEngine.EventSystems): a host delivers pointer events by calling the handlers.
namespace UnityEngine.EventSystems
{
	/// <summary>The scene's event system: current is the one last enabled.</summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		public int pixelDragThreshold = 10;

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
