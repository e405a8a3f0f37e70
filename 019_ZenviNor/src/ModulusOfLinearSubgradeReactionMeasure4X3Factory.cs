/*
 * Returns a new IfcModulusOfLinearSubgradeReactionMeasure4X3 on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class ModulusOfLinearSubgradeReactionMeasure4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcModulusOfLinearSubgradeReactionMeasure4X3();
    }
}
