/*
 * Type provider that creates a new IFC4 IfcLibrarySelect4 on every call.
 */
using ZenviNor.FileFormats.Ifc;
internal sealed class LibrarySelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLibrarySelect4();
    }
}
