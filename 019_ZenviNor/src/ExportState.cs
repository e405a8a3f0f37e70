/*
 * Mutable state for one export: a list of converters, which starts empty and can be replaced, plus
 * an optional marker.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

internal sealed class ExportState
{
    internal static readonly StreamingContext Context;
    internal System.Nullable<aki> marker;
    private IList<ConverterBase2> items;
    [DebuggerStepThrough]
    public ExportState()
    {
        this.items = new List<ConverterBase2>();
    }
    public IList<ConverterBase2> GetItems()
    {
        return this.items;
    }
    public void SetItems(IList<ConverterBase2> file)
    {
        this.items = file;
    }
    public aki GetMarker()
    {
        // Returns the default value when no marker was set, so an unset marker looks the same as a
        // default one.
        return this.marker.GetValueOrDefault();
    }
    public void SetMarker(aki value)
    {
        this.marker = new System.Nullable<aki>(value);
    }
}
