/*
 * Supplies a new IFC2X3 modulus of subgrade reaction measure type per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class ModulusSubgradeTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcModulusOfSubgradeReactionMeasure2X3();
    }
}
