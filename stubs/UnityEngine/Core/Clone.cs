// Stand-in of the Unity engine (not Unity's code): Instantiate, a deep copy of a game object, its children and their
// components, whose references inside the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies a lone asset shallowly; for a game object or component, copies its whole tree while
	/// mapping each original to its copy, rewrites the components' references through that map,
	/// hands the clones to the loop and returns the argument's own copy.
	/// </summary>
	internal static class Clone
	{
		static MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject go = original as GameObject;
			if (go == null && original is Component)
				go = ((Component)original).gameObject;
			if (go == null)
			{
				Object asset = (Object)memberwise.Invoke(original, null);
				asset.NewIdentity();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> clones = new List<GameObject>();
			GameObject copy = CopyTree(go, null, map, clones);
			foreach (GameObject c in clones)
				foreach (Component comp in c.components)
					if (!(comp is Transform))
						Remap(comp, map);
			copy.name = go.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			EngineLoop.Instantiated(clones);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject go, Transform parent, Dictionary<object, object> map, List<GameObject> clones)
		{
			GameObject copy = new GameObject(true);
			copy.name = go.name;
			copy.tag = go.tag;
			copy.layer = go.layer;
			copy.activeSelf = go.activeSelf;
			map[go] = copy;
			clones.Add(copy);
			foreach (Component c in go.components)
			{
				if (c.destroyed)
					continue;
				// Copies every field, private or unserialized ones too, whereas Unity copies only
				// serialized fields and leaves the rest to their field initializers.
				Component cc = (Component)memberwise.Invoke(c, null);
				cc.NewIdentity();
				cc.owner = copy;
				if (cc is MonoBehaviour)
					((MonoBehaviour)cc).ResetRuntime();
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform.ResetHierarchy();
			copy.transform.SetParentKeepLocal(parent);
			foreach (Transform child in go.transform.children)
				CopyTree(child.gameObject, copy.transform, map, clones);
			return copy;
		}

		static void Remap(object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType == typeof(string))
						continue;
					if (t == typeof(MonoBehaviour) || t == typeof(Behaviour))
						continue;
					f.SetValue(target, Value(f.GetValue(target), map));
				}
		}

		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			object mapped;
			if (map.TryGetValue(v, out mapped))
				return mapped;
			if (v is Object)
				return v;
			Type type = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (!type.GetElementType().IsPrimitive)
					for (int i = 0; i < a.Length; i++)
						a.SetValue(Value(a.GetValue(i), map), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
					list.Add(Value(item, map));
				return list;
			}
			if (type.IsClass && type.IsSerializable && !(v is Delegate))
			{
				object copy = memberwise.Invoke(v, null);
				map[v] = copy;
				for (Type t = type; t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!f.IsInitOnly && !f.FieldType.IsPrimitive && f.FieldType != typeof(string))
							f.SetValue(copy, Value(f.GetValue(copy), map));
				return copy;
			}
			return v;
		}
	}
}
