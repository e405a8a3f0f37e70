/*
 * Holds page sizing settings as plain settable properties; unit types and dimensions stay null
 * until assigned, and SourceScaling starts at 1.0.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.ImageOptions;

[ComVisible(false)]
public class PageSizingOptions
{
    /// <summary>
    /// Starts at 1 and is read or written only through the internal GetScale and SetScale, so
    /// public callers cannot reach it.
    /// </summary>
    private float scale = 1f;

    public PageSizingOptions()
    {
    }

    public string LayoutName { get; set; }

    public double SourceScaling { get; set; } = 1.0;

    public UnitType? OverrideSourceUnitType { get; set; }

    public UnitType? OverrideOutputUnitType { get; set; }

    public bool LegacySizingMode { get; set; }

    public Margins Margins { get; set; }

    public UnitType? MarginsUnitType { get; set; }

    public double Zoom { get; set; } = 0.99479997158050537;

    public double? Width { get; set; }

    public double? Height { get; set; }

    public double? Depth { get; set; }

    internal float GetScale()
    {
        return this.scale;
    }

    internal void SetScale(float scale)
    {
        this.scale = scale;
    }
}
