/*
 * Creates scene objects in code and gives them placeholder art: every sprite is a blank texture
 * named after what it stands for. Obj makes and parents a GameObject. UI, Text, Image, Button and
 * the other controls build on Obj by adding a RectTransform first. SpriteRenderer, Box, Circle and
 * Body each add one component to an object the caller already owns and set only the values passed
 * in. Each helper returns the new object or component so that callers can keep wiring it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SuperPuckJam.Host
{
	// Makes the objects a scene holds: art and sound are blank placeholders
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				// Passing false keeps the local values, so the new object sits at its parent's
				// origin rather than at the world origin.
				go.transform.SetParent(parent, false);
			}
			if (!active)
			{
				go.SetActive(false);
			}
			return go;
		}

		public static GameObject Obj(string name, Transform parent, Vector3 position)
		{
			GameObject go = Obj(name, parent);
			// The position is set after parenting, so the given point is in world units wherever
			// the parent sits.
			go.transform.position = position;
			return go;
		}

		public static T Add<T>(this GameObject go) where T : Component, new()
		{
			return go.AddComponent<T>();
		}

		public static GameObject UI(string name, Transform parent, bool active = true)
		{
			GameObject go = Obj(name, parent, active);
			// Adding a RectTransform replaces the plain Transform. The text, image, canvas and
			// control helpers below all rely on it.
			go.AddComponent<RectTransform>();
			return go;
		}

		public static Text Text(string name, Transform parent, string text = "", bool active = true)
		{
			Text t = UI(name, parent, active).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Image(string name, Transform parent, bool active = true)
		{
			Image image = UI(name, parent, active).AddComponent<Image>();
			// The sprite carries the object's name, so each placeholder image can be told apart by
			// its texture name.
			image.sprite = Sprite(name);
			return image;
		}

		// a button wired as the scene wires it (kept when code removes its own listeners)
		public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
		{
			GameObject go = UI(name, parent, active);
			// The Image gives the button a graphic, which it needs to receive pointer raycasts.
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			if (onClick != null)
			{
				button.onClick.AddPersistentListener(onClick);
			}
			return button;
		}

		public static Toggle Toggle(string name, Transform parent)
		{
			return UI(name, parent).AddComponent<Toggle>();
		}

		public static Slider Slider(string name, Transform parent)
		{
			return UI(name, parent).AddComponent<Slider>();
		}

		public static InputField InputField(string name, Transform parent)
		{
			return UI(name, parent).AddComponent<InputField>();
		}

		public static Canvas Canvas(string name, Transform parent = null, bool active = true)
		{
			return UI(name, parent, active).AddComponent<Canvas>();
		}

		public static Sprite Sprite(string name, int width = 100, int height = 100)
		{
			Texture2D texture = new Texture2D(width, height);
			texture.name = name;
			// Sprite.Create uses 100 pixels per unit by default, so the default 100×100 texture is
			// one world unit square, pivoted at its centre.
			return UnityEngine.Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		}

		public static Sprite[] Sprites(string name, int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++)
			{
				// Names are zero-based. Sprites("CratePiece", 6) gives CratePiece0 to CratePiece5.
				sprites[i] = Sprite(name + i);
			}
			return sprites;
		}

		public static SpriteRenderer SpriteRenderer(GameObject go, string sprite, float width = 1, float height = 1)
		{
			SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
			// World size is turned into pixels at 100 per unit and truncated. A width of 1 and
			// height of 2.4 become a 100×240 texture, drawn 1×2.4 units.
			renderer.sprite = Sprite(sprite, (int)(width * 100), (int)(height * 100));
			return renderer;
		}

		public static AudioClip Clip(string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}

		public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger, float offsetX = 0, float offsetY = 0)
		{
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(width, height);
			box.isTrigger = trigger;
			// The offset is in the object's local space, so it moves the box without moving the
			// object.
			box.offset = new Vector2(offsetX, offsetY);
			return box;
		}

		public static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
		{
			CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
			circle.radius = radius;
			circle.isTrigger = trigger;
			return circle;
		}

		public static Rigidbody2D Body(GameObject go, bool kinematic, float gravityScale = 1)
		{
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.isKinematic = kinematic;
			body.gravityScale = gravityScale;
			return body;
		}
	}
}
