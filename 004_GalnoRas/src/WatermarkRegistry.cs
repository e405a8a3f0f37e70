/*
 * Collects annotations, named destinations and string values, then writes every annotation to a
 * FontStream in insertion order, passing each one the shared destinations map. Destinations keep
 * the first registration for a name, while values keep the last.
 */
using System.Collections.Generic;

internal sealed class WatermarkRegistry
{
    private readonly List<PdfAnnotation2> items;

    private readonly StringKeyDictionary<PdfDestination> destinations;

    private readonly StringKeyDictionary<string?> values;

    internal WatermarkRegistry()
    {
        items = new List<PdfAnnotation2>();
        destinations = new StringKeyDictionary<PdfDestination>(false);
        values = new StringKeyDictionary<string?>(false);
    }

    internal void AddItem(PdfAnnotation2 item)
    {
        items.Add(item);
    }

    internal void SetStyle(string name, PdfDestination? destination)
    {
        // A later call for an existing name is ignored, even if the first stored destination was
        // null.
        if (!destinations.ContainsKey(name))
        {
            destinations[name] = destination;
        }
    }

    internal void SetValue(string? key, string value)
    {
        // Null or empty keys are ignored here, matching GetValue, which returns null for them.
        if (!string.IsNullOrEmpty(key))
        {
            values[key] = value;
        }
    }

    internal string? GetValue(string? key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }
        return values[key];
    }

    internal void ApplyAll(FontStream stream)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].WriteContent(stream, destinations);
        }
    }
}
