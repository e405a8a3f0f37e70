/*
 * Stateless factories for IFC4X3 classes, each returning a new object per call: three entity
 * providers for profile, face and brep entities, and one type provider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcIShapeProfileDef4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcIShapeProfileDef4X3();
    }
}

internal sealed class IfcAdvancedFaceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAdvancedFace4X3();
    }
}

internal sealed class IfcFacetedBrepWithVoidsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFacetedBrepWithVoids4X3();
    }
}

/// <summary>
/// The only type provider here; it returns an IIfcType.
/// </summary>
internal sealed class IfcTextDecoration4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTextDecoration4X3();
    }
}
