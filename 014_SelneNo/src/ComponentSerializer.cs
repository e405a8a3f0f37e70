/*
 * Serializes a FilterGraph's components by reflection and reads them back. WriteDocument opens one
 * root element and writes each item as an element named after its runtime type. Scalar public
 * properties become attributes, while nested Sentinel objects and ITextStyle lists become child
 * elements. ReadDocument finds that root element, passes each child to ReadComponent and keeps the
 * non-null results. componentTypes maps simple type names to concrete ITextStyle or Sentinel
 * classes and is built once, in the static initializer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

internal static partial class ComponentSerializer
{
    /// <summary>
    /// Built from the assemblies loaded at initialization time, so assemblies loaded later are not
    /// scanned.
    /// </summary>
    private static readonly Dictionary<string, Type> componentTypes = BuildComponentTypes();

    public static void WriteDocument(LazyStreamReader writer, FilterGraph graph)
    {
        writer.Reader().WriteStartElement(StringTable.GetString(1522550275));
        for (int i = 0; i < graph.Items().Count; i++)
        {
            WriteComponent(writer, graph.Items()[i]);
        }

        writer.Reader().WriteEndElement();
    }

    private static void WriteComponent(LazyStreamReader writer, ITextStyle component)
    {
        WriteObject(writer, component);
    }

    /// <summary>
    /// Writes the element in two passes over the public instance properties, so every attribute is
    /// written before the first child element starts. The first pass skips properties that cannot
    /// be read, properties that carry FormatHintAttribute (looked up with inheritance) and null
    /// values. The second pass checks only readability.
    /// </summary>
    private static void WriteObject(LazyStreamReader writer, object target)
    {
        Type type = target.GetType();
        PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
        writer.Reader().WriteStartElement(type.Name);
        for (int i = 0; i < properties.Length; i++)
        {
            PropertyInfo propertyInfo = properties[i];
            if (!propertyInfo.CanRead)
            {
                continue;
            }

            object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(FormatHintAttribute), inherit: true);
            if (customAttributes != null && customAttributes.Length != 0)
            {
                continue;
            }

            string name = propertyInfo.Name;
            object value = propertyInfo.GetValue(target, null);
            if (value == null)
            {
                continue;
            }

            // Zero or empty values are omitted for float, int, string and enum, so a reader must
            // treat a missing attribute as that default. A bool is always written.
            if (value is float)
            {
                float number = (float)value;
                if (number != 0f)
                {
                    writer.Reader().WriteAttribute(name, number.ToString(StringTable.GetString(1522550513), CultureInfo.InvariantCulture));
                }

                continue;
            }

            if (value is int)
            {
                if ((int)value != 0)
                {
                    writer.Reader().WriteAttribute(name, ((int)value).ToString(CultureInfo.InvariantCulture));
                }

                continue;
            }

            if (value is bool)
            {
                writer.Reader().WriteAttribute(name, ((bool)value) ? StringTable.GetString(1522945741) : StringTable.GetString(1522691573));
                continue;
            }

            if (value is string)
            {
                if ((string)value != string.Empty)
                {
                    writer.Reader().WriteAttribute(name, value.ToString());
                }

                continue;
            }

            // Enum values are written as lower-case member names.
            if (value is Enum)
            {
                if ((int)value != 0)
                {
                    writer.Reader().WriteAttribute(name, value.ToString().ToLowerInvariant());
                }

                continue;
            }

            // Array items are joined with a separator string, and an empty array writes an empty
            // attribute.
            if (value is float[])
            {
                float[] numbers = (float[])value;
                string text = string.Empty;
                for (int j = 0; j < numbers.Length; j++)
                {
                    if (j > 0)
                    {
                        text += StringTable.GetString(1522931482);
                    }

                    text += numbers[j].ToString(StringTable.GetString(1522550513), CultureInfo.InvariantCulture);
                }

                writer.Reader().WriteAttribute(name, text);
                continue;
            }

            // A style reference is written as its font name, not as a nested element.
            if (value is ITextStyle)
            {
                writer.Reader().WriteAttribute(name, ((ITextStyle)value).GetFontName());
            }
        }

        for (int i = 0; i < properties.Length; i++)
        {
            PropertyInfo propertyInfo = properties[i];
            if (!propertyInfo.CanRead)
            {
                continue;
            }

            object value = propertyInfo.GetValue(target, null);
            if (value != null)
            {
                // A Sentinel value recurses as a child element named after the property, which
                // wraps the value's own type element.
                if (value is Sentinel)
                {
                    writer.Reader().WriteStartElement(propertyInfo.Name);
                    WriteObject(writer, value);
                    writer.Reader().WriteEndElement();
                }

                // Each list item becomes its own type element inside the property's element.
                if (value is List<ITextStyle>)
                {
                    writer.Reader().WriteStartElement(propertyInfo.Name);
                    foreach (ITextStyle item in (List<ITextStyle>)value)
                    {
                        WriteObject(writer, item);
                    }

                    writer.Reader().WriteEndElement();
                }
            }
        }

        writer.Reader().WriteEndElement();
    }

    /// <summary>
    /// Returns null when the root element is missing or has no children, so writing an empty graph
    /// and reading it back gives null rather than an empty FilterGraph.
    /// </summary>
    public static FilterGraph ReadDocument(GarmenixNodeReader reader)
    {
        if (reader.TryFindFrame(StringTable.GetString(1522550275), out var element))
        {
            // The scope is disposed when reading ends, whether by return or by exception.
            using (ExecutionScope scope = new ExecutionScope(element))
            {
                if (scope.GetContext().HasChildren())
                {
                    FilterGraph graph = new FilterGraph();
                    foreach (NodeContext child in scope.GetContext().Children())
                    {
                        // Children that ReadComponent turns into null are dropped.
                        ITextStyle component = ReadComponent(child, graph);
                        if (component != null)
                        {
                            graph.Items().Add(component);
                        }
                    }

                    return graph;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Collects every non-abstract class assignable to ITextStyle or Sentinel, keyed by simple
    /// name, which matches the element names WriteObject writes.
    /// </summary>
    private static Dictionary<string, Type> BuildComponentTypes()
    {
        Dictionary<string, Type> types = new Dictionary<string, Type>();
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly assembly in assemblies)
        {
            Type[] assemblyTypes;
            try
            {
                assemblyTypes = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                assemblyTypes = ex.Types;
            }

            foreach (Type type in assemblyTypes)
            {
                if (type == null || !type.IsClass || type.IsAbstract || (!typeof(ITextStyle).IsAssignableFrom(type) && !typeof(Sentinel).IsAssignableFrom(type)))
                {
                    continue;
                }

                string name = type.Name;
                // On duplicate simple names across assemblies, the first type found wins.
                if (!types.ContainsKey(name))
                {
                    types.Add(name, type);
                }
            }
        }

        return types;
    }
}
