/*
 * Builds the scene from every *.json under Data/, each an array of root nodes whose components,
 * children, positions and scales become objects under roots held inactive. Component values are
 * queued while loading and applied only after all files are read, so an "@" path may point to an
 * object from any file. Then empty serialized references get blank children, the roots marked
 * active wake together and one frame runs. Build first resets EngineLoop and the static lists, so
 * a second call starts from an empty scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's scene as Unity loads it: the objects and components that the data files
/// under Data/ describe, their serialized values and references, a blank named child for every
/// serialized reference the data leaves out (not one it sets to null), and then wakes the whole
/// scene at once.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Blanks nest: a blank component's own empty references get blanks too, and since data
	/// components start at depth 0 and blanking stops at depth 4, at most four generations of blank
	/// children appear under one.
	/// </summary>
	private const int BLANK_CHILD_DEPTH = 4;

	/// <summary>
	/// Each component with its data values, waiting until every object exists so references by path
	/// can resolve.
	/// </summary>
	private static readonly List<KeyValuePair<Component, JObject>> pendingValues = new List<KeyValuePair<Component, JObject>>();

	private static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Fields the data set to null, keyed by the object and field name; Fill leaves these empty
	/// instead of giving them a blank child.
	/// </summary>
	private static readonly HashSet<Tuple<object, string>> setToNull = new HashSet<Tuple<object, string>>();

	private static string DataFolder
	{
		get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
	}

	/// <summary>
	/// Builds the scene from the data files and wakes it.
	/// </summary>
	public static void Build()
	{
		EngineLoop.Reset();
		roots.Clear();
		pendingValues.Clear();
		setToNull.Clear();
		List<GameObject> awake = new List<GameObject>();
		// Ordinal sorting gives the same order on every system, e.g. "B.json" loads before
		// "a.json".
		foreach (string file in Directory.GetFiles(DataFolder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
		{
			foreach (JObject node in JArray.Parse(File.ReadAllText(file)))
			{
				// Every root starts inactive, so nothing wakes before the whole scene is wired; a
				// root named again in another file gets the new children.
				GameObject root = roots.FirstOrDefault(r => r.name == (string)node["name"]);
				if (root == null)
				{
					root = new GameObject((string)node["name"]);
					root.SetActive(false);
					roots.Add(root);
					// A root without "active" counts as active; one set to false is never switched
					// on by Build.
					if (node["active"] == null || (bool)node["active"])
					{
						awake.Add(root);
					}
				}
				Populate(root, node);
			}
		}
		foreach (KeyValuePair<Component, JObject> pending in pendingValues)
		{
			Apply(pending.Key, pending.Value);
		}
		foreach (GameObject root in roots.ToList())
		{
			foreach (Component component in root.GetComponentsInChildren<Component>(true))
			{
				// The components are collected before any blank is made; the components of blanks
				// are filled by Blank itself.
				Fill(component, 0);
			}
		}
		EngineLoop.ActivateTogether(awake);
		EngineLoop.Step();
	}

	private static void Populate(GameObject go, JObject node)
	{
		if (node["position"] != null)
		{
			go.transform.localPosition = ToVector3(node["position"]);
		}
		if (node["scale"] != null)
		{
			go.transform.localScale = ToVector3(node["scale"]);
		}
		JObject components = node["components"] as JObject;
		if (components != null)
		{
			foreach (JProperty property in components.Properties())
			{
				Type type = FindType(property.Name);
				// An existing component of the type is reused, so a root repeated across files
				// gets each file's values for it, applied in file order with later ones
				// overwriting the fields they name.
				Component component = type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
				pendingValues.Add(new KeyValuePair<Component, JObject>(component, (JObject)property.Value));
			}
		}
		JArray children = node["children"] as JArray;
		if (children != null)
		{
			foreach (JObject child in children)
			{
				GameObject childObject = new GameObject((string)child["name"]);
				// Children are always new, even under a reused root, so a child named again in
				// another file becomes a second same-named sibling and FindPath only reaches the
				// first.
				childObject.transform.SetParent(go.transform, false);
				childObject.SetActive(child["active"] == null || (bool)child["active"]);
				Populate(childObject, child);
			}
		}
	}

	private static Vector3 ToVector3(JToken token)
	{
		// A two-number array gives z 0, e.g. [3, 4] becomes (3, 4, 0).
		return new Vector3((float)token[0], (float)token[1], token.Count() > 2 ? (float)token[2] : 0f);
	}

	private static Type FindType(string name)
	{
		// Names must be full type names; the game's assembly is tried before Unity's.
		foreach (Assembly assembly in new[] { typeof(GameManager).Assembly, typeof(GameObject).Assembly })
		{
			Type type = assembly.GetType(name);
			if (type != null)
			{
				return type;
			}
		}
		throw new ArgumentException("no component type " + name);
	}

	/// <summary>
	/// Values go through JsonUtility; then every string starting with '@' in a field that holds
	/// objects names an object by its path, and "file:NAME" a text file under Data/.
	/// </summary>
	private static void Apply(Component component, JObject values)
	{
		// JsonUtility sets the plain values first; Link then sets the reference fields, reading
		// them from the same values.
		JsonUtility.FromJsonOverwrite(values.ToString(), component);
		Link(component, values);
	}

	private static object Link(object target, JObject values)
	{
		foreach (JProperty property in values.Properties())
		{
			FieldInfo field = FindField(target.GetType(), property.Name);
			if (field == null)
			{
				// Every key in the data must name a serialized field of the target or of a base
				// class below MonoBehaviour, otherwise loading stops.
				throw new ArgumentException(target.GetType().Name + " has no field " + property.Name);
			}
			Type type = field.FieldType;
			if (IsReference(type) || IsReferenceCollection(type))
			{
				if (property.Value.Type == JTokenType.Null)
				{
					setToNull.Add(Tuple.Create(target, field.Name));
				}
				field.SetValue(target, Resolve(property.Value, type));
			}
			else if (property.Value is JObject)
			{
				// The nested value is read, linked and written back, which keeps edits to struct
				// fields, since GetValue gives a boxed copy.
				field.SetValue(target, Link(field.GetValue(target), (JObject)property.Value));
			}
			else if (property.Value is JArray && property.Value.Any(item => item is JObject))
			{
				IList list = (IList)field.GetValue(target);
				for (int i = 0; i < list.Count; i++)
				{
					list[i] = Link(list[i], (JObject)property.Value[i]);
				}
			}
		}
		return target;
	}

	private static object Resolve(JToken token, Type type)
	{
		if (token.Type == JTokenType.Array)
		{
			Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
			foreach (JToken item in token)
			{
				list.Add(Resolve(item, element));
			}
			if (!type.IsArray)
			{
				return list;
			}
			Array array = Array.CreateInstance(element, list.Count);
			list.CopyTo(array, 0);
			return array;
		}
		string path = (string)token;
		// A JSON null casts to a null string and leaves the field empty.
		if (path == null)
		{
			return null;
		}
		if (path.StartsWith("file:"))
		{
			// The rest is a path under Data/, e.g. "file:intro.txt" reads Data/intro.txt into a
			// new TextAsset.
			return new TextAsset(File.ReadAllText(Path.Combine(DataFolder, path.Substring(5))));
		}
		// Leading '@' characters are dropped, so a string without one is read as a path as well,
		// e.g. "@UI/Menu" and "UI/Menu" name the same object.
		GameObject go = FindPath(path.TrimStart('@'));
		if (go == null)
		{
			throw new ArgumentException("no object at " + path);
		}
		if (type == typeof(GameObject))
		{
			return go;
		}
		// An object without the component gives null here; since that is not an explicit null,
		// Fill later gives the field a blank child.
		return go.GetComponent(type);
	}

	private static GameObject FindPath(string path)
	{
		string[] names = path.Split('/');
		GameObject root = roots.FirstOrDefault(r => r.name == names[0]);
		Transform current = root != null ? root.transform : null;
		// The first segment names a root, each later one the first direct child of that name; a
		// missing segment ends the walk with null.
		for (int i = 1; i < names.Length && current != null; i++)
		{
			Transform next = null;
			foreach (Transform child in current)
			{
				if (child.name == names[i])
				{
					next = child;
					break;
				}
			}
			current = next;
		}
		return current != null ? current.gameObject : null;
	}

	/// <summary>
	/// Does what Unity's deserialization does for what the data leaves out: empty strings,
	/// arrays and lists, new serializable objects, and here a blank child named after every
	/// empty object reference.
	/// </summary>
	private static void Fill(Component component, int depth)
	{
		if (component is Transform)
		{
			return;
		}
		foreach (FieldInfo field in SerializedFields(component.GetType()))
		{
			Type type = field.FieldType;
			object value = field.GetValue(component);
			if (IsReference(type))
			{
				// Only empty fields below the depth limit that the data did not set to null are
				// filled.
				if ((value as UnityEngine.Object) == null && depth < BLANK_CHILD_DEPTH && !setToNull.Contains(Tuple.Create((object)component, field.Name)))
				{
					field.SetValue(component, Blank(component, field.Name, type, depth));
				}
			}
			else if (value == null)
			{
				field.SetValue(component, DefaultValue(type));
			}
		}
	}

	private static object Blank(Component owner, string name, Type type, int depth)
	{
		// Assets that are not components, such as textures, stay empty.
		if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
		{
			return null;
		}
		GameObject child = new GameObject(name);
		child.transform.SetParent(owner.transform, false);
		if (type == typeof(GameObject))
		{
			return child;
		}
		if (type == typeof(Transform))
		{
			return child.transform;
		}
		Component component = child.AddComponent(type);
		Fill(component, depth + 1);
		return component;
	}

	private static object DefaultValue(Type type)
	{
		if (type == typeof(string))
		{
			return string.Empty;
		}
		if (type.IsArray)
		{
			return Array.CreateInstance(type.GetElementType(), 0);
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			return Activator.CreateInstance(type);
		}
		// Only non-abstract [Serializable] classes with a parameterless constructor are created;
		// any other type stays null.
		if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
		{
			return Activator.CreateInstance(type);
		}
		return null;
	}

	private static bool IsReference(Type type)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(type);
	}

	private static bool IsReferenceCollection(Type type)
	{
		Type element = type.IsArray ? type.GetElementType() :
			type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		return element != null && IsReference(element);
	}

	private static FieldInfo FindField(Type type, string name)
	{
		return SerializedFields(type).FirstOrDefault(f => f.Name == name);
	}

	private static IEnumerable<FieldInfo> SerializedFields(Type type)
	{
		// The walk stops below MonoBehaviour and Component, so fields declared on those classes
		// and above are never seen.
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false))
				{
					yield return field;
				}
			}
		}
	}
}
