/*
 * Holds export settings that are fixed at construction: a label, a SizedFont, three flags and a
 * list of AnnotatedPage items. Each getter returns its stored value unchanged.
 */
using System.Collections.Generic;

internal sealed class ExportOptions3
{
    private readonly string label;
    private readonly SizedFont format;
    private readonly bool isEnabled;
    private readonly bool isCompact;
    private readonly bool isRecursive;
    private readonly List<AnnotatedPage> items;

    public ExportOptions3(
        string label,
        SizedFont format,
        bool isEnabled,
        bool isCompact,
        bool isRecursive,
        List<AnnotatedPage> items)
    {
        this.label = label;
        this.format = format;
        this.isEnabled = isEnabled;
        this.isCompact = isCompact;
        this.isRecursive = isRecursive;
        // The list is stored by reference and GetItems returns that same instance, so changes made
        // through either the caller's list or the returned list show up here.
        this.items = items;
    }

    public string GetLabel()
    {
        return label;
    }

    public SizedFont GetFormat()
    {
        return format;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public bool GetIsCompact()
    {
        return isCompact;
    }

    public bool GetIsRecursive()
    {
        return isRecursive;
    }

    public List<AnnotatedPage> GetItems()
    {
        return items;
    }
}
