/*
 * Returns a new IfcModulusOfLinearSubgradeReactionMeasure2X3 type instance on each
 * IIfcTypeProvider.GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class ModulusOfLinearSubgradeReactionMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcModulusOfLinearSubgradeReactionMeasure2X3();
    }
}
