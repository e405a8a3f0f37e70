using System;
using SelneNo;

/// <internal>
/// Holds exporter option values exposed as named entries.
/// </internal>
internal sealed class ExporterOptionsBag : PropertyContainer
{
    private string name;
    private ObjectPropertyStore colorMap;
    private int pageIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExporterOptionsBag"/> class.
    /// </summary>
    public ExporterOptionsBag()
    {
        // Each entry pairs a getter and setter with the value type and two names; the casts throw
        // if a value of the wrong type is assigned.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetNameValue), new Action<object>((val) => SetName((string)val)), typeof(string), new string[] { StringTable.GetString(1523055121), string.Empty }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetColorMapValue), new Action<object>(SetColorMapValue), typeof(ObjectPropertyStore), new string[] { StringTable.GetString(1522730051), string.Empty }));
        // Unlike the other entries, page index has a second non-empty name, and unboxing requires
        // a boxed int.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetPageIndexValue), new Action<object>((val) => SetPageIndex((int)val)), typeof(int), new string[] { StringTable.GetString(1522738403), StringTable.GetString(1522932355) }));
    }

    /// <internal>
    /// Gets the name.
    /// </internal>
    public string GetName()
    {
        return name;
    }

    /// <internal>
    /// Sets the name.
    /// </internal>
    public void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// Gets the color map.
    /// </summary>
    public ObjectPropertyStore GetColorMap()
    {
        return colorMap;
    }

    /// <summary>
    /// Sets the color map.
    /// </summary>
    public void SetColorMap(ObjectPropertyStore value)
    {
        colorMap = value;
    }

    /// <summary>
    /// Gets the page index.
    /// </summary>
    public int GetPageIndex()
    {
        return pageIndex;
    }

    /// <summary>
    /// Sets the page index.
    /// </summary>
    public void SetPageIndex(int value)
    {
        pageIndex = value;
    }

    private object GetNameValue()
    {
        return GetName();
    }

    private object GetColorMapValue()
    {
        return GetColorMap();
    }

    private void SetColorMapValue(object val)
    {
        SetColorMap(((ObjectPropertyStore)val));
    }

    private object GetPageIndexValue()
    {
        return GetPageIndex();
    }
}
