/*
 * Each class here is a small factory that returns a newly constructed IFC object through a single
 * method. Most implement IEntityProvider2 and return an IIfcEntity from GetEntity. Three implement
 * IIfcTypeProvider and return an IIfcType from GetIfcType. The instances come from the IFC2X3,
 * IFC4 and IFC4X3 schema namespaces, and the classes share no state.
 */
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// The trailing 3 in the class name does not select the schema; the namespace in the new expression
/// does, and here it is IFC2X3.
/// </summary>
internal sealed class SpaceTypeFactory3 : IEntityProvider2
{
    /// <summary>
    /// A new instance is built on every call, so a caller can fill it in without affecting objects
    /// returned by earlier calls.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSpaceType2X3();
    }
}

internal sealed class PolygonalHalfSpaceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPolygonalBoundedHalfSpace2X3();
    }
}

internal sealed class QuantityTimeFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcQuantityTime2X3();
    }
}

/// <summary>
/// Although the name is short, this returns the non-uniform 3D Cartesian transformation operator
/// from the IFC4X3 schema.
/// </summary>
internal sealed class CartesianOperatorFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCartesianTransformationOperator3DnonUniform4X3();
    }
}

internal sealed class TrippingUnitFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProtectiveDeviceTrippingUnit4X3();
    }
}

/// <summary>
/// This is a type provider rather than an entity provider, so callers reach it through GetIfcType
/// and get a measure type back.
/// </summary>
internal sealed class AbsorbedDoseMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAbsorbedDoseMeasure4X3();
    }
}

internal sealed class DistributionControlElementFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDistributionControlElement4();
    }
}

internal sealed class LocalPlacementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLocalPlacement4();
    }
}

internal sealed class RelInterferesElementsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelInterferesElements4();
    }
}

internal sealed class FaceBoundFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFaceBound4();
    }
}

internal sealed class CrewResourceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCrewResource4();
    }
}

/// <summary>
/// The name ends in 2, but the returned damper type belongs to IFC4X3, not IFC4.
/// </summary>
internal sealed class DamperTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDamperType4X3();
    }
}

internal sealed class SpaceHeaterTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSpaceHeaterType4X3();
    }
}

internal sealed class LinearForceLoadFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralLoadLinearForce4X3();
    }
}

internal sealed class PolyLoopFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPolyLoop4X3();
    }
}

internal sealed class TaskFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTask4X3();
    }
}

/// <summary>
/// This returns the IFC4 relationship entity that ties coverings to building elements.
/// </summary>
internal sealed class CoversBldgElementsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelCoversBldgElements4();
    }
}

internal sealed class SlabStandardCaseFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSlabStandardCase4();
    }
}

internal sealed class EngineTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEngineType4();
    }
}

/// <summary>
/// This is another IIfcTypeProvider; like the one below it, it returns an IFC2X3 measure type.
/// </summary>
internal sealed class ElectricCurrentMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricCurrentMeasure2X3();
    }
}

internal sealed class FrequencyMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcFrequencyMeasure2X3();
    }
}
