/*
 * Reads the dimension-specific part of an object context data record by filling the wrapped data
 * object's two 3D points.
 */
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DimObjectContextWrapper : DimensionContextBase
{
    private readonly CadAcDbDmDimObjectContextData _ContextData;

    public DimObjectContextWrapper(CadAcDbDmDimObjectContextData contextData, AcDbObjectType objectType, DimensionData data)
        : base(contextData, objectType, data)
    {
        _ContextData = contextData;
    }

    protected override void __nb2d26decbc2e5220212e506e()
    {
        // The chord point must be read before the leader point to match the stream order.
        Read3DPointInto(_ContextData.ChordPoint);
        Read3DPointInto(_ContextData.LeaderPoint);
    }
}
