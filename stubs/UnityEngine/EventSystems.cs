// Stand-in for the engine's EventTrigger (UnityEngine.EventSystems): a component holding pointer event entries.
// No event system runs here: the host raises an entry's callback, PointerDown then PointerUp, as a touch would.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

	public class BaseEventData { }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}
}
