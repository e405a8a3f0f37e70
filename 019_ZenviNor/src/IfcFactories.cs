/*
 * Each class is a factory with no state that returns a new default-constructed IFC object on every
 * call: IIfcTypeProvider implementations give measure or value types, and IEntityProvider2
 * implementations give entities. The suffix of the returned class names the schema. FilterType,
 * SpecularExponent, MeasureWithUnit and CostItem return 4X3 classes, RelAggregates and
 * ControllerType return 2X3 classes, and the other seven return IFC4 classes. Because nothing is
 * cached, a caller may change a returned object without affecting later results.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class DoseEquivalentMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDoseEquivalentMeasure4();
    }
}

internal sealed class GeometricCurveSetFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcGeometricCurveSet4();
    }
}

internal sealed class TendonAnchorFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTendonAnchor4();
    }
}

internal sealed class CartesianOperator3DFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCartesianTransformationOperator3D4();
    }
}

internal sealed class MolecularWeightMeasureFactory3 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMolecularWeightMeasure4();
    }
}

internal sealed class FilterTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFilterType4X3();
    }
}

internal sealed class SpecularExponentFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSpecularExponent4X3();
    }
}

internal sealed class RelAggregatesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelAggregates2X3();
    }
}

internal sealed class ControllerTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcControllerType2X3();
    }
}

internal sealed class VolumeMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcVolumeMeasure4();
    }
}

internal sealed class PointOnSurfaceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPointOnSurface4();
    }
}

internal sealed class MeasureWithUnitFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMeasureWithUnit4X3();
    }
}

internal sealed class CostItemFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCostItem4X3();
    }
}
