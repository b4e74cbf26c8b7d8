/*
 * Fills a component's empty public fields by reflection, making a placeholder object of each
 * supported type under the given parent. In walks the fields, and Make picks what to build from
 * the field type, turning to Build for the actual objects. When the new object is itself a listed
 * script component, its own fields are filled the same way, under its own transform. Fields of
 * unsupported types stay as they were.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace SuperPuckJam.Host
{
	// Gives every reference a script leaves empty a plain object of its type, as a scene would hold one: a text, an
	// image, a button, a sprite, an effect object... Objects the jobs rely on are built by the scene itself first.
	public static class Fill
	{
		/// <summary>
		/// The number of placeholders put into each array field. UIPrefab in GameScene lowers this
		/// to 1 while it fills a prefab and then sets it back to 3.
		/// </summary>
		public static int ArrayLength = 3;

		public static T In<T>(T target, Transform parent) where T : Component
		{
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Fields declared by types in the assembly that defines GameObject are left alone.
				// So is any field that already holds something: value-type fields come back boxed
				// and are never null, so only reference fields that hold null reach Make.
				if (field.DeclaringType.Assembly == typeof(GameObject).Assembly || field.GetValue(target) != null)
				{
					continue;
				}
				// Make returns null for types it does not know, and then the field is left null.
				object value = Make(field.FieldType, field.Name, parent);
				if (value != null)
				{
					field.SetValue(target, value);
				}
			}
			return target;
		}

		static object Make(Type type, string name, Transform parent)
		{
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				// One element is built first as a probe. If the element type is unsupported, the
				// whole array field is left null.
				if (Make(element, name, parent) == null)
				{
					return null;
				}
				Array array = Array.CreateInstance(element, ArrayLength);
				for (int i = 0; i < ArrayLength; i++)
				{
					// Elements are named from 1. A field named "icons" gets icons1, icons2 and
					// icons3.
					array.SetValue(Make(element, name + (i + 1), parent), i);
				}
				return array;
			}
			if (type == typeof(Sprite)) return Build.Sprite(name);
			if (type == typeof(Material)) return new Material();
			// Plain GameObject fields get an inactive UI object, so a placeholder does not show
			// until code turns it on.
			if (type == typeof(GameObject)) return Build.UI(name, parent, false);
			if (type == typeof(Text)) return Build.Text(name, parent);
			if (type == typeof(Image)) return Build.Image(name, parent);
			if (type == typeof(Button))
			{
				Button button = Build.Button(name, parent);
				button.gameObject.AddComponent<ButtonEffect>();
				return button;
			}
			if (type == typeof(RectTransform)) return Build.UI(name, parent).GetComponent<RectTransform>();
			if (type == typeof(Transform)) return Build.Obj(name, parent).transform;
			if (type == typeof(SpriteRenderer)) return Build.SpriteRenderer(Build.Obj(name, parent), name);
			if (type == typeof(GoogleAnalyticsV3) || type == typeof(Animator) || type == typeof(AudioSource) || type == typeof(ParticleSystem)
				|| type == typeof(ButtonEffect) || type == typeof(FadeInOut) || type == typeof(ComboEffect))
			{
				Component component = Build.UI(name, parent).AddComponent(type);
				// Only script components are filled in turn. Their placeholders go under their own
				// transform, not the original parent.
				if (component is MonoBehaviour)
				{
					In(component, component.transform);
				}
				return component;
			}
			return null;
		}

		static Component AddComponent(this GameObject go, Type type)
		{
			MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type);
			return (Component)add.Invoke(go, null);
		}
	}
}
