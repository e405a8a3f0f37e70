using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

/// <summary>The factory of the IfcLinearMomentMeasure2X3 type</summary>
internal sealed class LinearMomentMeasure2X3Factory : IIfcTypeProvider
{
    /// <summary>Support function to create the instance of the associated type</summary>
    /// <returns>The new instance of the IfcLinearMomentMeasure2X3 type</returns>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        // A new, empty instance is returned on every call.
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLinearMomentMeasure2X3();
    }
}
