/*
 * Builds a one-line text such as "{ Name: x, Count: 3 }" from the readable public properties of
 * the compile-time type T, not of the runtime type.
 */
using System.Collections.Generic;
using System.Reflection;

internal static class ObjectFormatter
{
    internal static string Describe<T>(T value) where T : class
    {
        List<string> parts = new List<string>() { };
        foreach (var property in typeof(T).GetProperties())
        {
            if (property.CanRead)
            {
                // Strings are kept, while arrays and all other enumerable properties are left out,
                // so a List property never appears in the text.
                if (property.PropertyType == typeof(string) || (!property.PropertyType.IsArray && !typeof(System.Collections.IEnumerable).IsAssignableFrom(property.PropertyType)))
                {
                    parts.Add(string.Format("{0}: {1}", property.Name, property.GetValue(value, null)));
                }
            }
        }
        return string.Format("{{ {0} }}", string.Join(", ", parts.ToArray()));
    }
}
