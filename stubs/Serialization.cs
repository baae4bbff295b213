// Stand-in for Unity's serialization of script fields: the defaults a new component's serialized
// fields get (empty strings, lists, arrays, UnityEvents and [Serializable] classes) and the field copy
// that Instantiate makes, with references inside the copied tree pointing to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly standIn = typeof(Object).Assembly;

        static bool IsStandIn(Type t) => t.Assembly == standIn;

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields)) yield return f;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && !IsStandIn(t);

        static IEnumerable<FieldInfo> ScriptFields(Type type) => AllFields(type).Where(IsSerialized);

        /// <summary>Null serialized fields become "" strings, empty lists and arrays, new UnityEvents and [Serializable] classes.</summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            // Filling stops after eight nested levels (depth 0 to 7), where Unity's serializer
            // goes to ten.
            if (target == null || depth > 7 || IsStandIn(target.GetType())) return;
            foreach (FieldInfo f in ScriptFields(target.GetType()))
            {
                object value = f.GetValue(target);
                Type t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string)) value = string.Empty;
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) value = Activator.CreateInstance(t, true);
                    else if (IsSerializableClass(t)) value = Activator.CreateInstance(t);
                    if (value != null) f.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(value.GetType())) FillDefaults(value, depth + 1);
            }
        }

        /// <summary>Copies one component's fields onto its clone: serialized ones for scripts, all for the stand-in's own.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            bool all = IsStandIn(from.GetType());
            foreach (FieldInfo f in AllFields(from.GetType()))
            {
                if (f.IsStatic || f.IsLiteral || (!all && !IsSerialized(f))) continue;
                f.SetValue(to, Copy(f.GetValue(from), map, 0));
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case UnityEventBase e: return e.CopyPersistent(map);
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                    return arr;
            }
            Type t = value.GetType();
            // Structs are returned as boxed copies without walking their fields. Object references
            // inside a serializable struct keep pointing at the originals, unlike Unity, which
            // remaps them to the clones.
            if (t.IsValueType) return value;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Copy(item, map, depth + 1));
                return list;
            }
            // Nested classes are copied only below depth 8, not Unity's limit of ten; deeper ones
            // share the original instance.
            if (IsSerializableClass(t) && depth < 8)
            {
                object copy = Activator.CreateInstance(t);
                foreach (FieldInfo f in ScriptFields(t)) f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
