using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ifc;

internal sealed class Ifc4ColumnFactory : IEntityProvider2 {
    /// <summary>
    /// Each of these factories returns a new entity on every call, so callers never share
    /// instances.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcColumn4();
    }
}
internal sealed class Ifc2x3MaterialSelectFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMaterialSelect2X3();
    }
}
/// <summary>
/// Supplies a new IFC2X3 distribution element type entity.
/// </summary>
internal sealed class Ifc2x3DistributionElementTypeFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDistributionElementType2X3();
    }
}
internal sealed class Ifc2x3ClosedShellFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcClosedShell2X3();
    }
}
/// <summary>
/// Supplies a new IFC4X3 roof type entity.
/// </summary>
internal sealed class Ifc4x3RoofTypeFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRoofType4X3();
    }
}
internal sealed class Ifc4x3TextLiteralFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTextLiteral4X3();
    }
}
