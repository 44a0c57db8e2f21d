// Stand-in for the game engine's UI events (UnityEngine.EventSystems): pointers over UI objects and submit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Imitates the engine's UI event layer: the event system finds the UI graphics under a
	/// pointer, passes frames to an input module, and sends each event to the components that
	/// handle it, looking up the object hierarchy.
	/// </summary>
	public interface IEventSystemHandler { }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
	}

	public class BaseEventData
	{
		public GameObject selectedObject;
		/// <summary>
		/// The event system passed in is ignored here, while the engine's BaseEventData keeps it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public float distance;
		public int index;
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public int pointerId;
		public Vector2 position, pressPosition;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
		public GameObject pointerEnter, pointerPress, rawPointerPress;
		public float clickTime;
		public int clickCount;
		public bool eligibleForClick;
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;
		public static EventSystem current { get { return s_Current ? s_Current : FindObjectOfType<EventSystem>(); } set { s_Current = value; } }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		protected override void OnEnable() { s_Current = this; }

		/// <summary>Every active UI graphic whose screen rectangle holds the pointer, top-most (last made) first.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (Graphic g in FindObjectsOfType<Graphic>().Reverse())
				if (g.enabled && g.raycastTarget && g.rectTransform != null && g.rectTransform.Contains(eventData.position))
					raycastResults.Add(new RaycastResult { gameObject = g.gameObject, index = raycastResults.Count });
		}

		BaseInputModule m_CurrentInputModule;
		/// <summary>A module found on this frame becomes the current one, and is processed from the next frame on.</summary>
		void Update()
		{
			BaseInputModule module = GetComponent<BaseInputModule>();
			if (module == null || !module.isActiveAndEnabled) return;
			if (module != m_CurrentInputModule) m_CurrentInputModule = module;
			else module.Process();
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
		public abstract void Process();
		protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
		{
			return candidates.FirstOrDefault(c => c.gameObject != null);
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		readonly Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
		protected bool GetPointerData(int id, out PointerEventData data, bool create)
		{
			if (!m_PointerData.TryGetValue(id, out data) && create)
			{
				data = new PointerEventData(EventSystem.current) { pointerId = id };
				m_PointerData[id] = data;
				return true;
			}
			return false;
		}
		/// <summary>Tells the objects the pointer left and the one it entered.</summary>
		protected virtual void ProcessMove(PointerEventData pointerEvent)
		{
			GameObject target = pointerEvent.pointerCurrentRaycast.gameObject;
			if (pointerEvent.pointerEnter == target) return;
			if (pointerEvent.pointerEnter != null) ExecuteEvents.ExecuteHierarchy(pointerEvent.pointerEnter, pointerEvent, ExecuteEvents.pointerExitHandler);
			pointerEvent.pointerEnter = target;
			if (target != null) ExecuteEvents.ExecuteHierarchy(target, pointerEvent, ExecuteEvents.pointerEnterHandler);
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static EventFunction<ISubmitHandler> submitHandler = (h, e) => h.OnSubmit(e);
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
		public static EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			List<T> handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
			// Handlers are called with no try and catch, so one that throws stops the rest and
			// reaches the caller; the engine logs such an exception and goes on to the next
			// handler.
			foreach (T h in handlers) functor(h, eventData);
			return handlers.Count > 0;
		}
		/// <summary>Sends the event to the first object up the hierarchy that handles it, and returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
	}
}
