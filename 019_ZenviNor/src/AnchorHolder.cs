/*
 * Holds one anchor point; the getter returns exactly what the setter last stored.
 */
using ZenviNor.FileFormats.Cad.CadXDataTypes;

internal sealed class AnchorHolder : ObjectBase
{
    private ZenviNor.Point anchor;

    public ZenviNor.Point GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(ZenviNor.Point value)
    {
        anchor = value;
    }
}
