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
		internal List<UnityAction> persistent = new List<UnityAction>();
		internal List<UnityAction> runtime = new List<UnityAction>();

		public void RemoveAllListeners() { runtime.Clear(); }

		internal UnityEventBase CloneEvent()
		{
			UnityEventBase copy = (UnityEventBase)System.Activator.CreateInstance(GetType());
			copy.persistent.AddRange(persistent);
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtime.Add(call); }

		/// <summary>A listener as a scene wires it in the inspector.</summary>
		public void AddPersistentListener(UnityAction call) { persistent.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in persistent.ToArray()) call();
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
