/*
 * Resolves colors, copies itself, exposes its path and takes named property writers.
 */
using ZenbeMex.XAttr;

internal interface IPathHolder
{
    ColorValue Resolve(ColorValue color);

    IPathHolder Copy();

    [Marker]
    ScaleKind GetPath();

    void SetProperty(string name, AttributeWriter2 writer);
}
