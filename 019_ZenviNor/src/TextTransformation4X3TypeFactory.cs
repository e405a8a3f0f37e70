/*
 * Produces a new IfcTextTransformation4X3 on every GetIfcType call; nothing is cached.
 */
using ZenviNor.FileFormats.Ifc.DataObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class TextTransformation4X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcTextTransformation4X3();
    }
}
