/*
 * Returns the inherited underlay cast to CadDwfUnderlay; any other underlay type throws
 * InvalidCastException.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class UnderlayHolder : CadUnderlayObject
{
    public CadDwfUnderlay GetUnderlay2()
    {
        return (CadDwfUnderlay)underlay;
    }
}
