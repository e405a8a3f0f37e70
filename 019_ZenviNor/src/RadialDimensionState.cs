/// <summary>
/// Dimension context for radial dimension context data; its own field read is one 3D point into the
/// data's TextPosition2.
/// </summary>
internal class RadialDimensionState:DimensionContextBase
{
    /// <summary>
    /// The same object passed to the base, kept with its radial type so TextPosition2 can be
    /// reached.
    /// </summary>
    private readonly ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbRadDimObjectContextData contextData;
    public RadialDimensionState(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbRadDimObjectContextData data,ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType,DimensionData dimensionData):
    base(data,objectType,dimensionData)
    {
        contextData=data;
    }

    protected override void ReadContextFields()
    {
        Read3DPointInto(contextData.TextPosition2);
    }
}
