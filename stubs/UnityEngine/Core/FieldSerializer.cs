// Stand-in for Unity's field serialization (Unity engine): what a blank prefab holds in each serialized field, and the field copy Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class FieldSerializer
    {
        /// <summary>
        /// Plain nested classes get blank values only this many levels deep, whereas Unity's
        /// serializer allows a depth of ten.
        /// </summary>
        const int MaxDepth = 3;

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
            return t.IsSerializable && !(t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t));
        }

        /// <summary>Gives each empty serialized field of a new component what a blank prefab would hold.</summary>
        internal static void FillBlanks(Component c, int depth)
        {
            FillObject(c, c.gameObject, depth, 0);
        }

        /// <summary>A new [Serializable] class item as a blank prefab holds it; its references get blank children of the owner.</summary>
        internal static object BlankItem(Type t, GameObject owner)
        {
            return Blank(t, t.Name, owner, null, 0, 0);
        }

        static void FillObject(object target, GameObject owner, int depth, int nesting)
        {
            foreach (var f in Object.AllFields(target.GetType()))
            {
                if (!IsSerialized(f) || f.FieldType.IsValueType) continue;
                var value = f.GetValue(target);
                if (value != null)
                {
                    if (IsPlainClass(value.GetType()) && nesting < MaxDepth) FillObject(value, owner, depth, nesting + 1);
                    continue;
                }
                value = Blank(f.FieldType, f.Name, owner, target, depth, nesting);
                if (value != null) f.SetValue(target, value);
            }
        }

        static object Blank(Type t, string name, GameObject owner, object target, int depth, int nesting)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            // Unity leaves an unassigned object reference null. Here, a matching component on the
            // owner or above it is used instead, or else a new child object is made and the
            // component type is added to it. Such children are nested up to MaxDepth levels.
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                // A script reference in a prefab usually points at the script it sits under (a row's
                // dialog), so one found on the object or above it is used.
                var above = t.Namespace != null && t.Namespace.StartsWith("UnityEngine") ? null : FindAbove(owner, t, target);
                if (above != null) return above;
                // A car's controller wakes on its car's vehicle parts, so a scene holds one only once a car spawns.
                if (depth >= MaxDepth || t.IsAbstract || t.FullName == "BaseCarController") return null;
                var child = new GameObject(name, owner.isAsset);
                child.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return child;
                return child.AddComponent(t, depth + 1);
            }
            // An unassigned asset reference is null in Unity. Here, a new instance is made when
            // the type has a public parameterless constructor.
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
                var asset = (Object)Activator.CreateInstance(t);
                asset.name = name;
                return asset;
            }
            if (nesting >= MaxDepth || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var plain = Activator.CreateInstance(t, true);
            FillObject(plain, owner, depth, nesting + 1);
            return plain;
        }

        static bool IsPlainClass(Type t)
        {
            return !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t) && IsSerializableType(t);
        }

        static Component FindAbove(GameObject owner, Type t, object target)
        {
            if (t == typeof(GameObject)) return null;
            for (var tr = owner.transform; tr != null; tr = tr.parent)
                foreach (var c in tr.gameObject.components)
                    if (c != target && t.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>Copies the serialized fields of a component into its clone; references inside the cloned hierarchy follow the clone.</summary>
        internal static void CopySerialized(Component source, Component target, Dictionary<object, object> map)
        {
            CopyFields(source, target, map, 0);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, int nesting)
        {
            foreach (var f in Object.AllFields(source.GetType()))
                if (IsSerialized(f)) f.SetValue(target, Copy(f.GetValue(source), map, nesting));
        }

        static object Copy(object value, Dictionary<object, object> map, int nesting)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            var obj = value as Object;
            if (obj != null)
            {
                object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            var t = value.GetType();
            if (t.IsValueType) return value;
            if (nesting > 10) return value;
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, nesting + 1), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(Copy(item, map, nesting + 1));
                return copy;
            }
            if (!IsSerializableType(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return value;
            var plain = Activator.CreateInstance(t, true);
            CopyFields(value, plain, map, nesting + 1);
            return plain;
        }
    }
}
