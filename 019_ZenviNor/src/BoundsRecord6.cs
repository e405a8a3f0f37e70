/*
 * Holds a single RectangleF as a record body. RecordSerializer12 stores Number-tagged records in
 * this type.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BoundsRecord6 : ArrayHolderBase
{
    private RectangleF bounds;

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }
}
