/*
 * Supplies parameterless factories that each hand out a new, empty IFC value object. The
 * IIfcTypeProvider classes return type values and the IEntityProvider2 classes return entities,
 * drawn from the IFC4, IFC4X3 and IFC2X3 namespaces imported here. Every call builds a fresh
 * instance, so no factory keeps state and one factory object can be reused for any number of
 * objects.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// Its type value comes from the IFC4 types, while the two other type providers below return IFC4X3
/// types.
/// </summary>
internal sealed class TemperatureGradientMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTemperatureGradientMeasure4();
    }
}
internal sealed class MapConversionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMapConversion4();
    }
}
internal sealed class ReferenceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcReference4();
    }
}
internal sealed class PresentationStyleAssignmentFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPresentationStyleAssignment4();
    }
}
internal sealed class IntersectionCurveFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcIntersectionCurve4();
    }
}
internal sealed class UnitaryEquipmentFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcUnitaryEquipment4();
    }
}
internal sealed class FlowMovingDeviceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFlowMovingDevice4();
    }
}
internal sealed class TextFontNameFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTextFontName4X3();
    }
}
internal sealed class SurfaceOrFaceSurfaceFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSurfaceOrFaceSurface4X3();
    }
}
/// <summary>
/// From here on the entity factories build IFC2X3 entities, while the entity factories above build
/// IFC4 ones.
/// </summary>
internal sealed class CostScheduleFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCostSchedule2X3();
    }
}
internal sealed class CurveStyleFontFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCurveStyleFont2X3();
    }
}
internal sealed class SurfaceStyleWithTexturesFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSurfaceStyleWithTextures2X3();
    }
}
internal sealed class ElectricalElementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcElectricalElement2X3();
    }
}
