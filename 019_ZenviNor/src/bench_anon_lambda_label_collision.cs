/// <summary>
/// Factories that each return a new instance of one fixed IFC class, drawn from the IFC4X3, IFC2X3
/// and IFC4 namespaces. Nine of them implement the entity provider and return entity classes. Three
/// implement the type provider and return select or measure types. Each call builds a fresh object,
/// so callers never share an instance.
/// </summary>
internal sealed class MechanicalFastenerFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMechanicalFastenerType4X3();
    }
}
internal sealed class BuildingElementProxyFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBuildingElementProxy4X3();
    }
}
internal sealed class WindowFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcWindow4X3();
    }
}
internal sealed class ProtectiveDeviceTrippingUnitFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProtectiveDeviceTrippingUnitType4X3();
    }
}
/// <summary>
/// Unlike the factories above, this one implements the type provider and returns a select type from
/// the IFC4X3 namespace.
/// </summary>
internal sealed class SurfaceStyleElementSelectFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSurfaceStyleElementSelect4X3();
    }
}
/// <summary>
/// The factories from here through the document-select factory produce IFC2X3 classes.
/// </summary>
internal sealed class StackTerminalTypeFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStackTerminalType2X3();
    }
}
internal sealed class RelReferencedInSpatialStructureFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelReferencedInSpatialStructure2X3();
    }
}
internal sealed class ClassificationItemFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcClassificationItem2X3();
    }
}
/// <summary>
/// This is the only IFC2X3 factory that returns a type rather than an entity.
/// </summary>
internal sealed class DocumentSelectFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDocumentSelect2X3();
    }
}
/// <summary>
/// The factories from here to the end produce IFC4 classes.
/// </summary>
internal sealed class ImageTextureFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcImageTexture4();
    }
}
internal sealed class RelAssignsToGroupByFactorFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelAssignsToGroupByFactor4();
    }
}
/// <summary>
/// This one returns a measure type through the type provider rather than an entity.
/// </summary>
internal sealed class RatioMeasureFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure4();
    }
}
