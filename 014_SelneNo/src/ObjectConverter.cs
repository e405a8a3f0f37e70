/*
 * Converts PropertyContainer objects to and from string-keyed dictionaries. Each binding carries
 * alternative names, and the container's code selects which name is used. Serialize writes each
 * bound value under that name. Deserialize detects the code from the first key matching any
 * binding name, then routes each entry to its binding's callback. Values convert recursively:
 * nested containers become dictionaries, lists become List<object>, and strings become big-endian
 * UTF-16 bytes that turn back into strings only for string targets. Entries with no binding are
 * kept as attributes, and Serialize writes them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static class ObjectConverter
{
    /// <summary>
    /// From Dictionary
    /// </summary>
    public static T Deserialize<T>(Dictionary<string, object> values)
        where T : PropertyContainer
    {
        // Passing -1 makes the private overload detect the name index from the dictionary's keys.
        return Deserialize(typeof(T), values, -1) as T;
    }

    /// <summary>
    /// To Dictionary
    /// </summary>
    public static Dictionary<string, object> Serialize(PropertyContainer container)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        foreach (ActionBinding binding in container.GetEntries())
        {
            // A binding is skipped if it has no names, if its name at the container's code is null
            // or empty, or if its current value is null.
            if (binding.GetNames().Length != 0)
            {
                string name = binding.GetNames()[container.GetCode()];
                if (!string.IsNullOrEmpty(name))
                {
                    object value = binding.GetTarget().Invoke();
                    if (value != null)
                    {
                        object converted = ToSerializable(value);
                        // Names must be unique across bindings and stored attributes, because Add
                        // throws ArgumentException on a repeated key.
                        result.Add(name, converted);
                    }
                }
            }
        }

        foreach (KeyValuePair<string, object> attribute in container.GetAttributes())
        {
            result.Add(attribute.Key, attribute.Value);
        }

        return result;
    }

    private static object Deserialize(Type type, Dictionary<string, object> values, int nameIndex)
    {
        // A target of plain object keeps the data as a new Dictionary copy instead of building a
        // container.
        if (type == typeof(object))
        {
            return new Dictionary<string, object>(values);
        }

        // IsSubclassOf excludes the type itself, so PropertyContainer and any type not derived
        // from it yield null.
        if (!type.IsSubclassOf(typeof(PropertyContainer)))
        {
            return null;
        }

        // The target type needs a parameterless constructor for Activator.CreateInstance.
        PropertyContainer container = (PropertyContainer)Activator.CreateInstance(type);
        Dictionary<string, object> rest = new Dictionary<string, object>();
        ActionBinding[] bindings = container.GetEntries();
        // Only the top-level call detects the index. Nested containers and list items reuse the
        // index passed down through ConvertValue.
        if (nameIndex == -1)
        {
            nameIndex = FindNameIndex(values.Keys, bindings);
        }

        // If no key matched, the index stays -1, BuildFieldMap maps nothing, and every entry ends
        // up in the attributes.
        container.SetCode(nameIndex);
        Dictionary<string, ActionBinding> bindingMap = BuildFieldMap(bindings, nameIndex);
        foreach (KeyValuePair<string, object> pair in values)
        {
            ActionBinding binding;
            if (bindingMap.TryGetValue(pair.Key, out binding))
            {
                object converted = ConvertValue(pair.Value, binding.GetElementType(), nameIndex);
                binding.GetCallback().Invoke(converted);
            }
            else
            {
                pair.Value.GetType().Name.ToString();
                rest[pair.Key] = pair.Value;
            }
        }

        container.SetAttributes(rest);
        return container;
    }

    /// <summary>
    /// Dictionaries become containers of the target type and lists are rebuilt element by element.
    /// Byte arrays become strings only for string targets. Int, double, bool and ImageSource2
    /// values pass through unchanged, and anything else becomes null.
    /// </summary>
    private static object ConvertValue(object value, Type targetType, int nameIndex)
    {
        if (value is Dictionary<string, object>)
        {
            return Deserialize(targetType, (Dictionary<string, object>)value, nameIndex);
        }

        if (value is List<object>)
        {
            List<object> items = (List<object>)value;
            value.GetType().Name.ToString();
            // targetType must be a generic list type with a parameterless constructor, because its
            // first generic argument is the target for converting each item.
            IList list = (IList)Activator.CreateInstance(targetType);
            Type itemType = list.GetType().GetGenericArguments()[0];
            foreach (object item in items)
            {
                object converted = ConvertValue(item, itemType, nameIndex);
                list.Add(converted);
            }

            return list;
        }

        if (value is ImageSource2)
        {
            return value;
        }

        if (value is byte[])
        {
            if (targetType == typeof(string))
            {
                return System.Text.Encoding.BigEndianUnicode.GetString((byte[])value);
            }

            return value;
        }

        if (value is int)
        {
            return value;
        }

        if (value is double)
        {
            return value;
        }

        if (value is bool)
        {
            return value;
        }

        value.GetType().Name.ToString();
        return null;
    }

    private static Dictionary<string, ActionBinding> BuildFieldMap(ActionBinding[] bindings, int nameIndex)
    {
        Dictionary<string, ActionBinding> result = new Dictionary<string, ActionBinding>();
        for (int i = 0; i < bindings.Length; i++)
        {
            ActionBinding binding = bindings[i];
            // Bindings with no name at nameIndex are skipped. When two bindings share a name, the
            // later one wins.
            var names = binding.GetNames();
            if (nameIndex < 0 || nameIndex >= names.Length)
            {
                continue;
            }
            result[names[nameIndex]] = binding;
        }

        return result;
    }

    /// <summary>
    /// Mirror of ConvertValue: strings become big-endian UTF-16 bytes so that ConvertValue can turn
    /// them back into strings. For example, "Ab" becomes 00 41 00 62. Values of unrecognised types
    /// are returned unchanged.
    /// </summary>
    private static object ToSerializable(object value)
    {
        if (value is PropertyContainer)
        {
            return Serialize((PropertyContainer)value);
        }

        if (value is byte[])
        {
            return value;
        }

        // The byte[] check comes first because byte arrays also implement IList and would
        // otherwise be expanded into a list of single bytes.
        if (value is IList)
        {
            IList items = (IList)value;
            List<object> result = new List<object>();
            foreach (object item in items)
            {
                object converted = ToSerializable(item);
                result.Add(converted);
            }

            return result;
        }

        if (value is Dictionary<string, object>)
        {
            return value;
        }

        if (value is ImageSource2)
        {
            return value;
        }

        if (value is string)
        {
            return System.Text.Encoding.BigEndianUnicode.GetBytes((string)value);
        }

        if (value is int)
        {
            return value;
        }

        if (value is double)
        {
            return value;
        }

        if (value is bool)
        {
            return value;
        }

        value.GetType().Name.ToString();
        return value;
    }

    /// <summary>
    /// Bindings are scanned in order, and every key is tried against each one; the first position
    /// found wins. For example, if the first binding's names are {"a","b"} and the keys include
    /// "b", the index is 1.
    /// </summary>
    private static int FindNameIndex(Dictionary<string, object>.KeyCollection keys, ActionBinding[] bindings)
    {
        foreach (ActionBinding binding in bindings)
        {
            foreach (string key in keys)
            {
                int index = Array.IndexOf<string>(binding.GetNames(), key);
                if (index >= 0)
                {
                    return index;
                }
            }
        }

        return -1;
    }
}
