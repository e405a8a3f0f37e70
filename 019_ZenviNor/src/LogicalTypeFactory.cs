/// <summary>
/// Stateless factories, each returning a new IFC object on every call. This one provides the IFC4
/// logical type; the rest provide entities of one fixed class each, drawn from the IFC4, IFC4X3 and
/// IFC2X3 schemas. The schema is fixed by the class each one returns, not chosen at run time.
/// Because every call builds a fresh instance, callers can fill in results without affecting
/// objects returned earlier.
/// </summary>
internal sealed class LogicalTypeFactory : IIfcTypeProvider
    {
        public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLogical4();
        }
    }

    /// <summary>
    /// The IFC4 entity providers come first: annotation, flow instrument and boundary face
    /// condition.
    /// </summary>
    internal sealed class AnnotationEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAnnotation4();
        }
    }

    internal sealed class FlowInstrumentEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFlowInstrument4();
        }
    }

    internal sealed class BoundaryFaceConditionEntityFactory2 : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBoundaryFaceCondition4();
        }
    }

    /// <summary>
    /// From here on, the providers return IFC4X3 entity classes.
    /// </summary>
    internal sealed class TaskTypeEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTaskType4X3();
        }
    }

    internal sealed class TimePeriodEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTimePeriod4X3();
        }
    }

    /// <summary>
    /// The remaining providers return IFC2X3 entity classes.
    /// </summary>
    internal sealed class MechanicalSteelPropertiesEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMechanicalSteelMaterialProperties2X3();
        }
    }

    internal sealed class DuctFittingTypeEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDuctFittingType2X3();
        }
    }

    internal sealed class ConnectionSurfaceGeometryEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConnectionSurfaceGeometry2X3();
        }
    }

    internal sealed class LightSourceDirectionalEntityFactory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLightSourceDirectional2X3();
        }
    }
