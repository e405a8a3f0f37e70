using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Maps settings objects to and from key-value dictionaries.
/// </summary>
internal static class ObjectGraphMapper
{
    /// <summary>
    /// Deserializes specified data.
    /// </summary>
    /// <typeparam name="T">The instance type to deserialize.</typeparam>
    /// <param name="data">The serialized data.</param>
    /// <returns>Deserialized instance.</returns>
    public static T DeserializeAs<T>(Dictionary<string, object> data)
        where T : SettingsBase
    {
        // An index of -1 makes the index be worked out from the data keys.
        return Deserialize(typeof(T), data, -1) as T;
    }

    /// <summary>
    /// Serializes specified instance.
    /// </summary>
    /// <param name="serializable">The serializable.</param>
    /// <returns>Key-Value pair collection of values.</returns>
    public static Dictionary<string, object> ToDictionary(SettingsBase serializable)
    {
        Dictionary<string, object> attrs = new Dictionary<string, object>();
        BindingDescriptor[] primitives = serializable.GetBindings();

        foreach (BindingDescriptor primitive in primitives)
        {
            if (primitive.GetNames().Length == 0)
            {
                continue;
            }

            // Each binding holds one name per index, and the index of the settings object picks
            // which one to use.
            string token = primitive.GetNames()[serializable.GetIndex()];
            if (string.IsNullOrEmpty(token))
            {
                continue;
            }

            object val = primitive.Factory().Invoke();
            if (val == null)
            {
                continue;
            }

            // Pass the index to nested objects.
            if (val is SettingsBase sr && sr.GetIndex() == -1 && serializable.GetIndex() != -1)
            {
                sr.SetIndex(serializable.GetIndex());
            }

            var value = SerializeValue(val, serializable.GetIndex());

            attrs.Add(token, value);
        }

        // Append custom values.
        foreach (var kvp in serializable.GetCustomValues())
        {
            // Custom values never replace a bound key that is already set.
            if (!attrs.ContainsKey(kvp.Key))
            {
                attrs.Add(kvp.Key, kvp.Value);
            }
        }

        return attrs;
    }

    /// <summary>
    /// Gets the index of the serializer id.
    /// </summary>
    /// <param name="keys">The keys.</param>
    /// <param name="primitives">The primitives.</param>
    /// <returns>Token index.</returns>
    internal static int FindFirstKeyIndex(Dictionary<string, object>.KeyCollection keys, BindingDescriptor[] primitives)
    {
        foreach (BindingDescriptor primitive in primitives)
        {
            foreach (string key in keys)
            {
                // The first binding that contains any of the keys decides the index; if none
                // matches, the index is -1.
                var index = Array.IndexOf(primitive.GetNames(), key);
                if (index >= 0)
                {
                    return index;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Deserializes specified data.
    /// </summary>
    /// <param name="type">The type of the instance to deserialize.</param>
    /// <param name="data">The data to deserialize.</param>
    /// <param name="index">The index of the serializer.</param>
    /// <returns>Deserialized instance.</returns>
    private static object Deserialize(Type type, Dictionary<string, object> data, int index)
    {
        if (type == typeof(object))
        {
            // An untyped target gets a copy of the dictionary.
            return new Dictionary<string, object>(data);
        }

        if (!type.IsSubclassOf(typeof(SettingsBase)))
        {
            // Any type not derived from SettingsBase gives null.
            return null;
        }

        SettingsBase instance = (SettingsBase)Activator.CreateInstance(type);
        var customProps = new Dictionary<string, object>();
        BindingDescriptor[] primitives = instance.GetBindings();

        if (index == -1)
        {
            index = FindFirstKeyIndex(data.Keys, primitives);
        }

        instance.SetIndex(index);

        object value;
        Dictionary<string, BindingDescriptor> tokens = GetTokens(primitives, index);

        foreach (var kvp in data)
        {
            if (tokens.TryGetValue(kvp.Key, out var primitive))
            {
                value = DeserializeValue(kvp.Value, primitive.GetTargetType(), index);
                var valueType = value == null ? null : value.GetType();
                // A value of the wrong type, or null, is kept as a custom value instead of being
                // bound.
                if (primitive.GetTargetType().IsAssignableFrom(valueType))
                {
                    primitive.GetCallback().Invoke(value);
                }
                else
                {
                    customProps[kvp.Key] = kvp.Value;
                }
            }
            else
            {
                customProps[kvp.Key] = kvp.Value;
            }
        }

        instance.SetCustomValues(customProps);
        return instance;
    }

    /// <summary>
    /// Deserializes the entire specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="type">The type.</param>
    /// <param name="index">The index.</param>
    /// <returns>Deserialized value.</returns>
    private static object DeserializeValue(object value, Type type, int index)
    {
        // Reconstruct value
        if (value is Dictionary<string, object>)
        {
            return Deserialize(type, (Dictionary<string, object>)value, index);
        }
        else if (value is System.Collections.Generic.List<object>)
        {
            var values = (System.Collections.Generic.List<object>)value;

            // Create new list.
            var newList = (System.Collections.IList)Activator.CreateInstance(type);
            // The list type must be a generic type with one type argument, which gives the element
            // type.
            Type t = newList.GetType().GetGenericArguments()[0];

            // Deserialize each element.
            foreach (var entry in values)
            {
                var val = DeserializeValue(entry, t, index);
                newList.Add(val);
            }

            return newList;
        }
        else if (value is NameWrapper)
        {
            return value;
        }
        else if (value is byte[])
        {
            // Text
            if (type == typeof(string))
            {
                // Byte arrays are read as big-endian UTF-16 when the target is a string; this
                // matches SerializeValue.
                return Encoding.BigEndianUnicode.GetString((byte[])value);
            }

            // Other bytes
            return value;
        }
        else if (value is int)
        {
            if (type == typeof(double))
            {
                // Integers are widened to double when the target is a double.
                return Convert.ToDouble(value);
            }

            return value;
        }
        else if (value is double)
        {
            return value;
        }
        else if (value is bool)
        {
            return value;
        }
        else
        {
            // A value of any other type is dropped as null.
            return null;
        }
    }

    /// <summary>
    /// Gets the tokens.
    /// </summary>
    /// <param name="primitives">The primitives.</param>
    /// <param name="index">The index.</param>
    /// <returns>Tokens collection.</returns>
    private static Dictionary<string, BindingDescriptor> GetTokens(BindingDescriptor[] primitives, int index)
    {
        Dictionary<string, BindingDescriptor> potentialTypes = new Dictionary<string, BindingDescriptor>();
        for (var i = 0; i < primitives.Length; i++)
        {
            BindingDescriptor primitive = primitives[i];
            // Bindings with no name at this index are skipped. A later binding with the same name
            // at this index replaces an earlier one.
            var names = primitive.GetNames();
            if (index < 0 || index >= names.Length || names[index] == null)
            {
                continue;
            }
            potentialTypes[names[index]] = primitive;
        }

        return potentialTypes;
    }

    /// <summary>
    /// Serializes everything provided.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="index">The index.</param>
    /// <returns>Serialized object instance.</returns>
    private static object SerializeValue(object value, int index)
    {
        if (value is SettingsBase)
        {
            var val = value as SettingsBase;
            if (val.GetIndex() == -1 && index != -1)
            {
                val.SetIndex(index);
            }

            // A string is written out as big-endian UTF-16 bytes, as DeserializeValue expects.
            return ToDictionary((SettingsBase)value);
        }
        else if (value is byte[])
        {
            return value;
        }
        else if (value is System.Collections.IList)
        {
            var values = (System.Collections.IList)value;
            var newList = new System.Collections.Generic.List<object>();
            foreach (var entry in values)
            {
                var val = SerializeValue(entry, index);
                newList.Add(val);
            }

            return newList;
        }
        else if (value is System.Collections.Generic.Dictionary<string, object>)
        {
            return value;
        }
        else if (value is NameWrapper)
        {
            return value;
        }
        else if (value is string)
        {
            // Strings are written as big-endian UTF-16 bytes.
            return Encoding.BigEndianUnicode.GetBytes((string)value);
        }
        else if (value is int)
        {
            return value;
        }
        else if (value is double)
        {
            return value;
        }
        else if (value is bool)
        {
            return value;
        }
        else
        {
            _ = value.GetType().Name;
            return value;
        }
    }
}
