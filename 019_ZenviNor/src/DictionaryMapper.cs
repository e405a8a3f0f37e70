/*
 * Converts between component objects and string-keyed dictionaries of plain values. ToDictionary
 * reads each listener's getter under its alias at the component's slot, turns values into a
 * transportable form through ToSerializable, then appends the component's stored extra properties.
 * Deserialize goes the other way: it builds the component with its parameterless constructor,
 * picks a slot from the keys when none is given, sends each known key through ConvertValue to the
 * descriptor's callback, and keeps unknown keys as properties. The slot chosen at the top is
 * passed down to nested components and list items, so one alias column is used through a whole
 * tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal static class DictionaryMapper
{
    /// <summary>
    /// Slot -1 makes Deserialize choose the slot from the keys. A T equal to ComponentBase2 itself
    /// fails the IsSubclassOf test and yields null.
    /// </summary>
    public static T DeserializeAs<T>(Dictionary<string, object> values) where T : ComponentBase2
    {
        return Deserialize(typeof(T), values, -1) as T;
    }

    public static Dictionary<string, object> ToDictionary(ComponentBase2 component)
    {
        var result = new Dictionary<string, object>();
        foreach (CommandDescriptor descriptor in component.GetListeners())
        {
            if (descriptor.GetAliases().Length != 0)
            {
                // The key is the descriptor's alias at the component's slot; a descriptor whose
                // alias there is null or empty is left out.
                var key = descriptor.GetAliases()[component.GetSlot()];
                if (!string.IsNullOrEmpty(key))
                {
                    // Getters that return null add no entry, so null and absent look the same
                    // after a round trip.
                    var value = descriptor.GetTarget().Invoke();
                    if (value != null)
                    {
                        result.Add(key, ToSerializable(value));
                    }
                }
            }
        }

        // Extra properties are added after listener values with Add, so a property key equal to an
        // emitted alias throws ArgumentException.
        foreach (KeyValuePair<string, object> pair in component.GetProperties())
        {
            result.Add(pair.Key, pair.Value);
        }

        return result;
    }

    private static object Deserialize(Type type, Dictionary<string, object> values, int slot)
    {
        // An untyped target gets a shallow copy of the dictionary instead of a component.
        if (type == typeof(object))
        {
            return new Dictionary<string, object>(values);
        }

        // IsSubclassOf rejects ComponentBase2 itself and any non-component type, and both give
        // null.
        if (!type.IsSubclassOf(typeof(ComponentBase2)))
        {
            return null;
        }

        var component = (ComponentBase2)Activator.CreateInstance(type);
        var unknownValues = new Dictionary<string, object>();
        var descriptors = component.GetListeners();
        if (slot == -1)
        {
            // When no slot is given, the first alias index matching any key is used. With no match
            // the slot is -1, and MapByAlias maps no descriptor.
            slot = FindSlot(values.Keys, descriptors);
        }

        component.SetSlot(slot);
        var descriptorsByAlias = MapByAlias(descriptors, slot);
        foreach (var pair in values)
        {
            CommandDescriptor descriptor;
            if (descriptorsByAlias.TryGetValue(pair.Key, out descriptor))
            {
                var value = ConvertValue(pair.Value, descriptor.GetArgType(), slot);
                descriptor.GetCallback().Invoke(value);
            }
            else
            {
                // Keys with no descriptor at the chosen slot are stored on the component, so
                // ToDictionary writes them back out.
                unknownValues[pair.Key] = pair.Value;
            }
        }

        component.SetProperties(unknownValues);
        return component;
    }

    private static object ConvertValue(object value, Type targetType, int slot)
    {
        // Nested dictionaries become components of the descriptor's argument type and keep the
        // same slot.
        if (value is Dictionary<string, object>)
        {
            return Deserialize(targetType, (Dictionary<string, object>)value, slot);
        }

        if (value is List<object>)
        {
            // targetType must be a constructible generic list, and its first generic argument is
            // the type each element is converted to.
            var list = (IList)Activator.CreateInstance(targetType);
            var itemType = list.GetType().GetGenericArguments()[0];
            foreach (var item in (List<object>)value)
            {
                list.Add(ConvertValue(item, itemType, slot));
            }

            return list;
        }

        if (value is NamedValue2)
        {
            return value;
        }

        // Byte arrays become strings through big-endian UTF-16, which reverses ToSerializable:
        // bytes 00 41 with a string target give "A".
        if (value is byte[])
        {
            if (targetType == typeof(string))
            {
                return Encoding.BigEndianUnicode.GetString((byte[])value);
            }

            return value;
        }

        if (value is int || value is double || value is bool)
        {
            return value;
        }

        // Any other value, including a string or a long, becomes null.
        return null;
    }

    /// <summary>
    /// Builds the alias-to-descriptor lookup for one slot, reading descriptors in array order.
    /// </summary>
    private static Dictionary<string, CommandDescriptor> MapByAlias(CommandDescriptor[] descriptors, int slot)
    {
        var result = new Dictionary<string, CommandDescriptor>();
        foreach (var descriptor in descriptors)
        {
            // Descriptors with no alias at slot are skipped. If two descriptors share an alias, the
            // later one wins.
            var aliases = descriptor.GetAliases();
            if (slot < 0 || slot >= aliases.Length)
            {
                continue;
            }
            result[aliases[slot]] = descriptor;
        }

        return result;
    }

    private static object ToSerializable(object value)
    {
        if (value is ComponentBase2)
        {
            return ToDictionary((ComponentBase2)value);
        }

        // Byte arrays are checked before IList because arrays implement IList; without this check
        // they would become lists of boxed bytes.
        if (value is byte[])
        {
            return value;
        }

        if (value is IList)
        {
            var list = new List<object>();
            foreach (var item in (IList)value)
            {
                list.Add(ToSerializable(item));
            }

            return list;
        }

        // The string "A" becomes the two bytes 00 41.
        if (value is string)
        {
            return Encoding.BigEndianUnicode.GetBytes((string)value);
        }

        // Numbers, booleans, NamedValue2 and every other type pass through unchanged.
        return value;
    }

    /// <summary>
    /// Descriptors are searched in array order, with keys inside each. The result is the position
    /// of the first hit in that descriptor's aliases: aliases {"w","width"} and a key "width" give
    /// slot 1.
    /// </summary>
    private static int FindSlot(Dictionary<string, object>.KeyCollection keys, CommandDescriptor[] descriptors)
    {
        foreach (var descriptor in descriptors)
        {
            foreach (var key in keys)
            {
                var index = Array.IndexOf(descriptor.GetAliases(), key);
                if (index >= 0)
                {
                    return index;
                }
            }
        }

        return -1;
    }
}
