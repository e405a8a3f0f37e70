/*
 * Converts between ElementContainer object graphs and string-keyed dictionaries of plain values.
 * Serialize walks the container's HandlerRegistration entries and keys each one by the tag at the
 * container's mode index. It reads each value through the registration's source delegate and
 * converts it recursively, then appends the container's leftover properties. Deserialize runs
 * ConstructType, which creates the instance and, when no index is given, finds a tag index whose
 * tags match the dictionary keys. It stores that index as the mode and feeds converted values to
 * each matching registration's callback. Unmatched keys are kept as properties, and the index
 * found at the top is reused for every nested container and list item.
 */
using System;
using System.Collections.Generic;

internal static class DictionaryMapper
{
    public static T Deserialize<T>(System.Collections.Generic.Dictionary<string, object> val)
        where T : ElementContainer
    {
        System.Type type = typeof(T);
        // Passing -1 makes ConstructType look for the tag index. The result is null when T is not
        // a subclass of ElementContainer, because ConstructType returns null in that case.
        return ConstructType(type, val, -1) as T;
    }

    public static System.Collections.Generic.Dictionary<string, object> Serialize(ElementContainer obj)
    {
        System.Collections.Generic.Dictionary<string, object> res = new System.Collections.Generic.Dictionary<string, object>();

        foreach (HandlerRegistration propertyJsonState in obj.ToArray())
        {
            if (propertyJsonState.GetTags().Length != 0)
            {
                // The container's mode must be a valid index into every non-empty tag array; -1 or
                // a too-large mode makes this indexing throw.
                string name = propertyJsonState.GetTags()[obj.GetMode()];
                if (!string.IsNullOrEmpty(name))
                {
                    var val = propertyJsonState.GetSource().Invoke();
                    // Null values are skipped, so their keys are absent from the result instead of
                    // holding null.
                    if (val != null)
                    {
                        object item = ObjectToDictionaryItem(val);
                        // Add throws ArgumentException when two registrations yield the same tag
                        // at this mode.
                        res.Add(name, item);
                    }
                }
            }
        }

        foreach (System.Collections.Generic.KeyValuePair<string, object> pp in obj.GetProperties())
        {
            // Leftover properties are copied without conversion. A key that repeats a tagged name
            // throws here.
            res.Add(pp.Key, pp.Value);
        }

        return res;
    }

    private static object ConstructType(System.Type type, System.Collections.Generic.Dictionary<string, object> dictionary, int nameIndex)
    {
        // A target of object keeps the raw data as a new dictionary copy instead of building a
        // container.
        if (type == typeof(object))
        {
            // save as dictionary
            return new System.Collections.Generic.Dictionary<string, object>(dictionary);
        }
        else if (type.IsSubclassOf(typeof(ElementContainer)))
        {
            // convert dict to class instance
            ElementContainer jsonTypedInstance = (ElementContainer)System.Activator.CreateInstance(type);
            System.Collections.Generic.Dictionary<string, object> unknownProps = new System.Collections.Generic.Dictionary<string, object>();

            var thisProperties = jsonTypedInstance.ToArray();

            // Only the top-level call passes -1; nested calls inherit the index chosen here. If no
            // key matches any tag, the index stays -1, no registration is matched, and every key
            // ends up in unknownProps.
            if (nameIndex == -1)
            {
                // find name
                nameIndex = FindCommonPropertyNameIndex(dictionary.Keys, thisProperties);
            }

            jsonTypedInstance.SetMode(nameIndex);

            var propertiesDict = FillPropertiesDictionary(thisProperties, nameIndex);

            foreach (System.Collections.Generic.KeyValuePair<string, object> item in dictionary)
            {
                if (propertiesDict.TryGetValue(item.Key, out HandlerRegistration jsonProperty))
                {
                    object robjVal = ConstructObject(
                        item.Value,
                        jsonProperty.GetItemType(),
                        nameIndex);

                    jsonProperty.GetCallback().Invoke(robjVal);
                }
                else
                {
                    unknownProps[item.Key] = item.Value;
                }
            }
            jsonTypedInstance.SetProperties(unknownProps);
            return jsonTypedInstance;
        }

        // Any target type other than object or an ElementContainer subclass yields null.
        return null;
    }

    private static object ConstructObject(object input, System.Type propertyType, int nameIndex)
    {

        if (input is System.Collections.Generic.Dictionary<string, object>)
        {
            return ConstructType(
                propertyType,
                (System.Collections.Generic.Dictionary<string, object>)input,
                nameIndex);
        }
        else if (input is System.Collections.Generic.List<object>)
        {
            System.Collections.Generic.List<object> conArr = ((System.Collections.Generic.List<object>)input);

            // propertyType must be a constructible list type with one generic argument. That
            // argument becomes the target type for each element.
            var genericList = (System.Collections.IList)System.Activator.CreateInstance(propertyType);
            var listItemType = genericList.GetType().GetGenericArguments()[0];

            foreach (var conItem in conArr)
            {
                object item = ConstructObject(conItem, listItemType, nameIndex);
                genericList.Add(item);
            }

            return genericList;
        }
        else if (input is TextHolder2)
        {
            return input;
        }
        else if (input is byte[])
        {
            if (propertyType == typeof(string))
            {
                // This reverses Serialize's string encoding: byte arrays become strings only when
                // the target property is a string.
                return System.Text.Encoding.BigEndianUnicode.GetString((byte[])input);
            }
            return input;
        }
        else if (input is int)
        {
            return input;
        }
        else if (input is double)
        {
            return input;
        }
        else if (input is bool)
        {
            return input;
        }

        // Any other input, such as a string or a long, converts to null.
        return null;
    }

    private static System.Collections.Generic.Dictionary<string, HandlerRegistration> FillPropertiesDictionary(HandlerRegistration[] properties, int nameIndex)
    {
        System.Collections.Generic.Dictionary<string, HandlerRegistration> result = new System.Collections.Generic.Dictionary<string, HandlerRegistration>();

        for (int i = 0; i < properties.Length; i++)
        {
            var prop = properties[i];
            // Properties with no tag at nameIndex are skipped. If two properties
            // share a tag, the later one wins.
            var tags = prop.GetTags();
            // With nameIndex -1 every property is skipped, giving an empty lookup.
            if (nameIndex < 0 || nameIndex >= tags.Length || tags[nameIndex] == null)
            {
                continue;
            }
            result[tags[nameIndex]] = prop;
        }

        return result;
    }

    private static object ObjectToDictionaryItem(object input)
    {
        if (input is ElementContainer)
        {
            return Serialize((ElementContainer)input);
        }
        else if (input is byte[])
        {
            return input;
        }
        else if (input is System.Collections.IList)
        {
            System.Collections.IList conArr = ((System.Collections.IList)input);
            var res = new System.Collections.Generic.List<object>();

            foreach (var conItem in conArr)
            {
                var item = ObjectToDictionaryItem(conItem);
                res.Add(item);
            }

            return res;
        }
        else if (input is System.Collections.Generic.Dictionary<string, object>)
        {
            return input;
        }
        else if (input is TextHolder2)
        {
            return input;
        }
        else if (input is string)
        {
            // Strings are stored as big-endian UTF-16 bytes, which ConstructObject turns back into
            // strings.
            return System.Text.Encoding.BigEndianUnicode.GetBytes((string)input);
        }
        else if (input is int)
        {
            return input;
        }
        else if (input is double)
        {
            return input;
        }
        else if (input is bool)
        {
            return input;
        }

        // Unlisted types pass through unchanged, unlike ConstructObject, which returns null for
        // them.
        return input;
    }

    /// <summary>
    /// Properties are checked in order, and each against every key. The result is the position of
    /// the first key found in a property's tag array. Example: if the first property's tags are
    /// ["a","b"] and the dictionary has key "b", the result is 1.
    /// </summary>
    private static int FindCommonPropertyNameIndex(System.Collections.Generic.Dictionary<string, object>.KeyCollection keys, HandlerRegistration[] jsonProperties)
    {
        foreach (var property in jsonProperties)
        {
            foreach (var key in keys)
            {
                var index = System.Array.IndexOf(property.GetTags(), key);
                if (index >= 0)
                {
                    return index;
                }
            }
        }

        return -1;
    }
}
