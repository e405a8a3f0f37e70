/*
 * Factories that each build one new, empty IFC object on request: the IIfcTypeProvider classes
 * return a value or select type through GetIfcType, and the IEntityProvider2 classes return an
 * entity through GetEntity. The created classes come from the IFC2X3, IFC4 and IFC4X3 namespaces
 * imported here, matching the suffix in each name. No factory holds state, so every call returns a
 * fresh instance and one factory can serve any number of callers.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Type providers return IIfcType, not IIfcEntity, so they cannot stand in where an
/// IEntityProvider2 is expected.
/// </summary>
internal sealed class IfcOrientationSelect2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcOrientationSelect2X3();
    }
}
internal sealed class IfcTask2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTask2X3();
    }
}
internal sealed class IfcStyledRepresentation2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStyledRepresentation2X3();
    }
}
internal sealed class IfcAreaMeasure4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAreaMeasure4();
    }
}
internal sealed class IfcDynamicViscosityMeasure4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcDynamicViscosityMeasure4();
    }
}
internal sealed class IfcHatchLineDistanceSelect4Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcHatchLineDistanceSelect4();
    }
}
internal sealed class IfcStyledRepresentation4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStyledRepresentation4();
    }
}
internal sealed class IfcBuildingElementPartType4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBuildingElementPartType4();
    }
}
internal sealed class IfcFontVariant4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcFontVariant4X3();
    }
}
internal sealed class IfcRelFlowControlElements4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelFlowControlElements4X3();
    }
}
internal sealed class IfcRectangularTrimmedSurface4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRectangularTrimmedSurface4X3();
    }
}
internal sealed class IfcCondenserType4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCondenserType4X3();
    }
}
