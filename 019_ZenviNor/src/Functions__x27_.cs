/*
 * Creates IFC schema objects and builds one profile outline. Each factory class returns a new
 * instance of one fixed entity or type from the IFC2X3, IFC4 or IFC4X3 namespace on every call, so
 * every caller gets its own object. RoundedRectangleOutline reads five dimensions from a bounded
 * profile and centres them on the origin. It then appends BuildArcDown and BuildArcTop results and
 * two CreateLine items into one ItemCollections in a fixed order.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcPlate4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPlate4X3();
    }
}

internal sealed class IfcStructuralLinearActionFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralLinearAction4X3();
    }
}

internal sealed class IfcDraughtingPreDefinedColourFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDraughtingPreDefinedColour4X3();
    }
}

internal sealed class IfcTextTypeFactory4X3 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3();
    }
}

internal sealed class IfcLayeredItemTypeFactory2X3 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayeredItem2X3();
    }
}

internal sealed class IfcRelAssociatesDocumentFactory2X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssociatesDocument2X3();
    }
}

internal sealed class IfcProjectFactory2X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProject2X3();
    }
}

internal sealed class IfcStructuralCurveMemberFactory4 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralCurveMember4();
    }
}

internal sealed class IfcCircleHollowProfileDefFactory4 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCircleHollowProfileDef4();
    }
}

internal sealed class RoundedRectangleOutline : CurveBuilderBase
{
    /// <summary>
    /// Every BuildArcTop call spans 90 degrees, either 270 to 360 or 180 to 270. Each corner point
    /// is used twice, once with distance depth + right and once with depth, so the curved parts
    /// come in concentric pairs spaced right apart.
    /// </summary>
    public override ItemCollections Visit(IProfileDefinition definition)
    {
        // The cast throws InvalidCastException when the definition does not implement
        // IBoundedEntity.
        IBoundedEntity profile = (IBoundedEntity)definition;
        List<IRelatedItems> items = new List<IRelatedItems>();

        double left = profile.GetLeft();
        double top = profile.GetTop();
        double right = profile.GetRight();
        double bottom = profile.GetBottom();
        double depth = profile.GetDepth();
        // With top = 100 and left = 60, originX = -50 and originY = -30, so points are offset from
        // the lower corner of a 100 by 60 box centred on the origin, and x offsets reach originX +
        // top = 50.
        double originX = -top / 2d;
        double originY = -left / 2d;

        // The outer run lies on x = originX + top from y = originY + bottom to the first corner.
        // It continues with that corner, the edge along y = originY and the opposite corner.
        items.AddRange(BuildArcDown(profile, originX + top, originY + bottom, originX + top, originY + right + depth, 0d));
        items.AddRange(BuildArcTop(profile, originX + top - right - depth, originY + right + depth, depth + right, 270d, 360d, 0d));
        items.AddRange(BuildArcDown(profile, originX + top - right - depth, originY, originX + right + depth, originY, 0d));
        items.AddRange(BuildArcTop(profile, originX + right + depth, originY + right + depth, depth + right, 180d, 270d, 0d));
        // The inner run retraces the same corners at distance depth. Its edge lies on y = originY
        // + right and its wall on x = originX + top - right, so it stays right away from the outer
        // run.
        items.AddRange(BuildArcTop(profile, originX + right + depth, originY + right + depth, depth, 180d, 270d, 0d));
        items.AddRange(BuildArcDown(profile, originX + top - right - depth, originY + right, originX + right + depth, originY + right, 0d));
        items.AddRange(BuildArcTop(profile, originX + top - right - depth, originY + right + depth, depth, 270d, 360d, 0d));
        items.AddRange(BuildArcDown(profile, originX + top - right, originY + right + depth, originX + top - right, originY + bottom, 0d));
        // Joins the end of the inner wall back to the start of the outer run along y = originY +
        // bottom.
        items.AddRange(BuildArcDown(profile, originX + top - right, originY + bottom, originX + top, originY + bottom, 0d));
        // Two parallel lines right apart, on x = originX and x = originX + right, run in opposite
        // directions between y = originY + right + depth and originY + left - right - depth.
        items.Add(CreateLine(profile, originX, originY + right + depth, originX, originY + left - right - depth));
        items.Add(CreateLine(profile, originX + right, originY + left - right - depth, originX + right, originY + right + depth));

        return new ItemCollections(items);
    }
}

internal sealed class IfcShearModulusMeasureTypeFactory2X3 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcShearModulusMeasure2X3();
    }
}
