/*
 * Turns the public properties of an object into one delimited text block and parses such text back
 * into a new object. Serialize writes an entry for each property that SerializedProperty marks as
 * serialized and whose formatted value is not empty. It joins the entries with a delimiter built
 * from Separator and RootName and wraps the result with RootName. Deserialize reads entries back
 * with a regular expression and assigns each value to the property whose serialized name matches.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Domain.Extensions;

/// <summary>
/// Serializes object properties into a delimited key-value string and back.
/// </summary>
internal sealed class KeyValueSerializer : IDataSerializer
{
    internal KeyValueSerializer()
    {
        RootName = StringDecryptor.GetString(-2029204749);
        Separator = StringDecryptor.GetString(-2029204758);
    }

    internal string RootName { get; set; }

    internal string Separator { get; set; }

    public string Serialize(object data)
    {
        string result = string.Empty;
        string delimiter = string.Format(StringDecryptor.GetString(-2029204766), Separator, RootName);
        foreach (PropertyInfo property in data.GetType().GetProperties())
        {
            SerializedProperty item = SerializedProperty.FromProperty(data, property);
            if (item.GetIsSerialized())
            {
                string value = item.FormatValue();
                if (!string.IsNullOrEmpty(value))
                {
                    string entry = string.Format(StringDecryptor.GetString(-2029204975), item.GetPropertyName(), value, delimiter);
                    result += entry;
                }
            }
        }
        // Every entry ends with the delimiter, so the last one is trimmed before wrapping; with no
        // serialized values the result is the wrapper around an empty body.
        if (result.EndsWith(delimiter))
        {
            result = result.Remove(result.Length - delimiter.Length, delimiter.Length);
        }
        result = string.Format(StringDecryptor.GetString(-2029204929), RootName, result);
        return result;
    }

    public T Deserialize<T>(string data) where T : class
    {
        // Activator.CreateInstance needs a public parameterless constructor on T and throws
        // MissingMethodException otherwise.
        T result = (T)Activator.CreateInstance(typeof(T));
        Match match = new Regex(StringDecryptor.GetString(-2029204949), RegexOptions.Multiline).Match(data);
        PropertyInfo[] properties = typeof(T).GetProperties();
        while (match.Success)
        {
            string name = match.Groups[StringDecryptor.GetString(-2029204867)].Value;
            string value = match.Groups[StringDecryptor.GetString(-2029204874)].Value;
            if (value.EndsWith(Separator))
            {
                value = value.Remove(value.Length - Separator.Length, Separator.Length);
            }
            // Empty values and names that match no property are skipped, leaving that property at
            // its constructor default; only the first matching property is assigned.
            if (!string.IsNullOrEmpty(value))
            {
                foreach (PropertyInfo property in properties)
                {
                    if (SerializedProperty.FromProperty(result, property).GetPropertyName().Equals(name))
                    {
                        SerializedProperty.AssignParsedValue(result, property, value);
                        break;
                    }
                }
            }
            match = match.NextMatch();
        }
        return result;
    }
}
