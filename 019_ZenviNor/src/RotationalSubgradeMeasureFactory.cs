/// <summary>
/// Returns a new IFC4 modulus of rotational subgrade reaction measure type on each call.
/// </summary>
internal sealed class RotationalSubgradeMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcModulusOfRotationalSubgradeReactionMeasure4();
    }
}
