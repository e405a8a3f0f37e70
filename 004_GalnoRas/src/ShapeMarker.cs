/*
 * Provides three named marker attributes and lookups over them. Each Find method builds a
 * throwaway marker with one of the three names and asks acuv for the entry matching a number or a
 * name. The result is null when acuv does not return a ShapeMarker.
 */
using System.Diagnostics;

internal sealed partial class ShapeMarker : AttributeBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ShapeMarker ShapeFigure = new ShapeMarker("shape-figure");

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ShapeMarker ShapeName = new ShapeMarker("shape-name");

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ShapeMarker ShapePlaceholder = new ShapeMarker("shape-placeholder");

    /// <summary>
    /// Index lookups and figure-name lookups both use the shape-figure marker.
    /// </summary>
    internal static ShapeMarker FindByIndex(int number)
    {
        return new ShapeMarker("shape-figure").acuv(number) as ShapeMarker;
    }

    internal static ShapeMarker FindByFigureName(string name)
    {
        return new ShapeMarker("shape-figure").acuv(name) as ShapeMarker;
    }

    internal static ShapeMarker FindByShapeName(string name)
    {
        return new ShapeMarker("shape-name").acuv(name) as ShapeMarker;
    }

    internal static ShapeMarker FindByPlaceholder(string name)
    {
        return new ShapeMarker("shape-placeholder").acuv(name) as ShapeMarker;
    }
}
