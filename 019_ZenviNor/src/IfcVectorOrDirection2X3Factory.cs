/*
 * Each GetIfcType call returns a new IfcVectorOrDirection2X3 type value.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcVectorOrDirection2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcVectorOrDirection2X3();
    }
}
