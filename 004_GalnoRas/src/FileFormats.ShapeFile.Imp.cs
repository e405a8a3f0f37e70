/*
 * Saves and loads annotation versions as custom properties of a diagram. SaveVersions deletes
 * every property whose name starts with the given prefix, serializes the versions list to a string
 * and splits that string into numbered properties of at most 255 characters each. GetVersions
 * reads the versions back under the name "Annotation_Versions" and turns any failure into an
 * AnnotatorException with a localized message. A single shared instance is reached through
 * Instance().
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Aspose.Diagram;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;

/// <summary>
/// Stores annotation versions in the custom properties of a diagram.
/// </summary>
internal sealed partial class DiagramVersionStore
{
    /// <summary>
    /// This fixed culture is passed when the error message is localized, so the message does not
    /// depend on the current thread's culture.
    /// </summary>
    static readonly CultureInfo culture = new CultureInfo("en-US");
    static readonly ICultureFormatter localizer = new MessageSource();
    static readonly DiagramVersionStore instance = new DiagramVersionStore();

    /// <summary>
    /// Gets the single diagram version store instance.
    /// </summary>
    /// <returns>The diagram version store instance.</returns>
    public static DiagramVersionStore Instance()
    {
        return DiagramVersionStore.instance;
    }

    /// <summary>
    /// Deserialize shape versions from diagram file.
    /// </summary>
    /// <param name="diagram">Diagram for deserialization.</param>
    internal VersionsList GetVersions(Diagram diagram)
    {
        return this.DeserializeVersions(diagram);
    }

    VersionsList DeserializeVersions(Diagram diagram)
    {
        try
        {
            return this.Deserialize(diagram, "Annotation_Versions");
        }
        catch (Exception ex)
        {
            // Any exception raised while reading is wrapped, and the original is kept as the inner
            // exception.
            throw new AnnotatorException(localizer.LocalizeWithCulture("FAILED.TO.EXTRACT.ANNOTATIONS.FROM.DIAGRAM", culture), ex);
        }
    }

    /// <summary>
    /// Collects the matching properties first and removes them afterwards, so the collection is not
    /// changed while it is being enumerated. Any name starting with the prefix is removed; for
    /// example, prefix "V" also removes a property named "Version".
    /// </summary>
    internal void RemovePropsWithPrefix(Diagram document, string prefixName)
    {
        List<CustomProp> list = new List<CustomProp>();
        foreach (CustomProp customProp in document.DocumentProps.CustomProps)
        {
            if (customProp.Name.StartsWith(prefixName))
            {
                list.Add(customProp);
            }
        }
        foreach (CustomProp item in list)
        {
            document.DocumentProps.CustomProps.Remove(item);
        }
    }

    // Stores the versions in the diagram properties
    internal void SaveVersions(Diagram diagram, VersionsList versions, string prefix)
    {
        // The old chunks are removed first, so a shorter string does not leave stale
        // higher-numbered chunks behind.
        this.RemovePropsWithPrefix(diagram, prefix);
        string jsonString = MetadataSerializer.Serialize<VersionsList>(versions);
        Serialize(diagram, jsonString, prefix);
    }

    void Serialize(Diagram diagram, string line, string prefix)
    {
        // Chunk size: with prefix "P", a 600-character string gives P0 and P1 of 255 characters
        // each and P2 of 90. A string of exactly 510 characters gives P0 and P1, and an empty
        // string adds nothing.
        int num = 255;
        CustomProp customProp;
        int index = 0;
        for (; line.Length > num; line = line.Substring(num))
        {
            customProp = new CustomProp();
            customProp.Name = prefix + index++.ToString();
            Aspose.Diagram.CustomValue customValue = new Aspose.Diagram.CustomValue();
            customValue.ValueString = line.Substring(0, num);
            customProp.CustomValue = customValue;
            diagram.DocumentProps.CustomProps.Add(customProp);
        }
        if (line.Length > 0)
        {
            customProp = new CustomProp();
            customProp.Name = prefix + index.ToString();
            Aspose.Diagram.CustomValue customValue = new Aspose.Diagram.CustomValue();
            customValue.ValueString = line;
            customProp.CustomValue = customValue;


            diagram.DocumentProps.CustomProps.Add(customProp);
        }
    }
}
