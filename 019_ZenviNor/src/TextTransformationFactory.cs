/*
 * Supplies a new IFC4 text transformation type on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class TextTransformationFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTextTransformation4();
    }
}
