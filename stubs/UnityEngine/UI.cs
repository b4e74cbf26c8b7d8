// Stand-in for Unity: the UI kept as data (Text, Image, Button, Toggle, Slider, InputField) and UnityEvents.
// A button's onClick holds the listeners the scene wires (persistent, kept by RemoveAllListeners and copied by
// Instantiate) and those the code adds.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		// a call the scene wires: a method of an object, by name with its argument, or a delegate
		internal class PersistentCall
		{
			public Object target;
			public string method;
			public object[] arguments;
			public UnityAction action;

			public void Invoke()
			{
				if (action != null) { action(); return; }
				if (target == null) return;
				System.Reflection.MethodInfo m = target.GetType().GetMethod(method, System.Array.ConvertAll(arguments, a => a.GetType()));
				m.Invoke(target, arguments);
			}
		}

		internal List<PersistentCall> persistent = new List<PersistentCall>();
		internal List<UnityAction> runtime = new List<UnityAction>();

		public void RemoveAllListeners() { runtime.Clear(); }

		// a clone's calls go to the clone's own objects, as Instantiate remaps a scene's references
		internal UnityEventBase CloneEvent(Dictionary<object, object> map)
		{
			UnityEventBase copy = (UnityEventBase)System.Activator.CreateInstance(GetType());
			foreach (PersistentCall call in persistent)
			{
				PersistentCall clone = new PersistentCall { target = call.target, method = call.method, arguments = call.arguments, action = call.action };
				object mapped;
				if (call.target != null && map.TryGetValue(call.target, out mapped)) clone.target = (Object)mapped;
				if (call.action != null && call.action.Target != null && map.TryGetValue(call.action.Target, out mapped))
					clone.action = (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), mapped, call.action.Method);
				copy.persistent.Add(clone);
			}
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtime.Add(call); }

		/// <summary>A listener as a scene wires it in the inspector.</summary>
		public void AddPersistentListener(UnityAction call) { persistent.Add(new PersistentCall { action = call }); }

		/// <summary>A listener as a scene wires it: a public method of an object, with the argument it is given.</summary>
		public void AddPersistentListener(Object target, string method, params object[] arguments)
		{
			persistent.Add(new PersistentCall { target = target, method = method, arguments = arguments });
		}

		public void Invoke()
		{
			foreach (PersistentCall call in persistent.ToArray()) call.Invoke();
			foreach (UnityAction call in runtime.ToArray()) call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		Color tint = Color.white;

		public virtual Color color { get { return tint; } set { tint = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		public float fillAmount { get; set; } = 1f;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string value = "";

		public int fontSize { get; set; } = 14;
		public virtual string text { get { return value; } set { this.value = value; } }
	}

	public class Selectable : UIBehaviour
	{
		Image target;

		public Image image { get { return target ?? GetComponent<Image>(); } set { target = value; } }
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
	}

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Slider : Selectable
	{
		float current;

		public virtual float value { get { return current; } set { current = value; } }
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}
}
