using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc4 version for IfcTableColumn4.
/// </summary>
internal sealed class TableColumnFactory : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 table column entity on every call, never a shared instance.
        return new IfcTableColumn4();
    }
}
