/*
 * Returns a new IFC4X3 object reference select value on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class ObjectReferenceSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcObjectReferenceSelect4X3();
    }
}
