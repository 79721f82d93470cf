// Helpers that make scene objects as a scene file would hold them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>A blank placeholder that shows its name, as a menu or label would.</summary>
	public static GameObject Label(string name, Transform parent, bool active = true)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<Text>().text = name;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Gives each unset inspector reference of an engine type a blank object named after its field,
	/// under the component's object; unset arrays, lists and strings are empty, as a scene file
	/// holds them. The fields named to leave stay empty.
	/// </summary>
	public static T Fill<T>(T component, params string[] leave) where T : Component
	{
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = f.FieldType;
			if (f.GetValue(component) != null || Array.IndexOf(leave, f.Name) >= 0)
				continue;
			if (type.IsArray)
				f.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
			else if (type.IsGenericType || type == typeof(string))
				f.SetValue(component, type == typeof(string) ? "" : Activator.CreateInstance(type));
			else if (type.Namespace == null || !type.Namespace.StartsWith("UnityEngine"))
				continue;
			else if (type == typeof(GameObject))
				f.SetValue(component, Label(f.Name, component.transform));
			else if (type == typeof(Transform))
				f.SetValue(component, Make(f.Name, component.transform).transform);
			else if (typeof(Component).IsAssignableFrom(type))
				f.SetValue(component, Make(f.Name, component.transform).AddComponent(type));
			else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
				f.SetValue(component, Asset(type, f.Name));
		}
		return component;
	}

	static UnityEngine.Object Asset(Type type, string name)
	{
		var asset = (UnityEngine.Object)Activator.CreateInstance(type);
		asset.name = name;
		if (asset is Material material)
			material.shader = new Shader { name = "Standard" };
		if (asset is AudioClip clip)
			clip.length = 0.5f;
		return asset;
	}
}
