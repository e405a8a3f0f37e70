/*
 * Builds pairs of 2D line or arc items for profile visitors, each pair holding one copy shifted to
 * the origin and one copy passed through an axis transform and then moved. The named helpers only
 * pick axis signs and offsets; BuildMirroredLines and BuildMirroredArcs create both items, and
 * PlaceMirrored applies the transform and move to the second.
 */
using System.Collections.Generic;

internal abstract class CurveBuilderBase : IPrimitiveVisitor
{
    public abstract ItemCollections Visit(IProfileDefinition profile);
    /// <summary>
    /// BuildArcUp and BuildArcRight pass scaleX = -1 with only an X offset, BuildArcDown and
    /// BuildArcTop pass scaleY = -1 with only a Y offset, and BuildArcLeft and BuildArcBottom pass
    /// -1 on both axes with both offsets.
    /// </summary>
    protected List<IRelatedItems> BuildArcUp(IIfcCoordinate origin, double x1, double y1, double x2, double y2, double offsetX)
        => this.BuildMirroredLines(origin, x1, y1, x2, y2, offsetX, 0.0d, -1.0d, 1.0d);

    protected List<IRelatedItems> BuildArcDown(IIfcCoordinate origin, double x1, double y1, double x2, double y2, double offsetY)
        => this.BuildMirroredLines(origin, x1, y1, x2, y2, 0.0d, offsetY, 1.0d, -1.0d);

    protected List<IRelatedItems> BuildArcLeft(IIfcCoordinate origin, double x1, double y1, double x2, double y2, double offsetX, double offsetY)
        => this.BuildMirroredLines(origin, x1, y1, x2, y2, offsetX, offsetY, -1.0d, -1.0d);

    protected List<IRelatedItems> BuildArcRight(IIfcCoordinate origin, double centerX, double centerY, double radius, double startAngle, double endAngle, double offsetX)
        => this.BuildMirroredArcs(origin, centerX, centerY, radius, startAngle, endAngle, offsetX, 0.0d, -1.0d, 1.0d);

    protected List<IRelatedItems> BuildArcTop(IIfcCoordinate origin, double centerX, double centerY, double radius, double startAngle, double endAngle, double offsetY)
        => this.BuildMirroredArcs(origin, centerX, centerY, radius, startAngle, endAngle, 0.0d, offsetY, 1.0d, -1.0d);

    protected List<IRelatedItems> BuildArcBottom(
      IIfcCoordinate origin,
      double centerX,
      double centerY,
      double radius,
      double startAngle,
      double endAngle,
      double offsetX,
      double offsetY)
        => this.BuildMirroredArcs(origin, centerX, centerY, radius, startAngle, endAngle, offsetX, offsetY, -1.0d, -1.0d);

    /// <summary>
    /// Adds the origin position to both endpoints; for origin (10, 5), the line (1, 0)-(2, 0)
    /// becomes (11, 5)-(12, 5).
    /// </summary>
    protected IRelatedItems CreateLine(IIfcCoordinate origin, double x1, double y1, double x2, double y2)
    {
        double num1 = origin.GetPositionX();
        double num2 = origin.GetPositionY();
        return new LineSegment4(x1 + num1, y1 + num2, x2 + num1, y2 + num2);
    }

    /// <summary>
    /// Only the center is shifted by the origin; radius and angles pass through unchanged.
    /// </summary>
    protected IRelatedItems CreateArc(IIfcCoordinate origin, double centerX, double centerY, double radius, double startAngle, double endAngle)
    {
        double num1 = origin.GetPositionX();
        double num2 = origin.GetPositionY();
        return new ArcGeometry5(centerX + num1, centerY + num2, radius, startAngle, endAngle);
    }

    private List<IRelatedItems> BuildMirroredArcs(
      IIfcCoordinate origin,
      double centerX,
      double centerY,
      double radius,
      double startAngle,
      double endAngle,
      double offsetX,
      double offsetY,
      double scaleX,
      double scaleY)
    {
        IRelatedItems placed = this.CreateArc(origin, centerX, centerY, radius, startAngle, endAngle);
        // The second arc is built from unshifted values, since PlaceMirrored adds the origin
        // itself; building it with CreateArc would add the origin twice.
        IRelatedItems mirrored = new ArcGeometry5(centerX, centerY, radius, startAngle, endAngle);

        return new List<IRelatedItems>()
        {
            placed,
            this.PlaceMirrored(origin, mirrored, offsetX, offsetY, scaleX, scaleY),
        };
    }

    private List<IRelatedItems> BuildMirroredLines(
      IIfcCoordinate origin,
      double x1,
      double y1,
      double x2,
      double y2,
      double offsetX,
      double offsetY,
      double scaleX,
      double scaleY)
    {
        IRelatedItems placed = this.CreateLine(origin, x1, y1, x2, y2);
        // Unshifted for the same reason as in BuildMirroredArcs.
        IRelatedItems mirrored = new LineSegment4(x1, y1, x2, y2);

        return new List<IRelatedItems>()
        {
            placed,
            this.PlaceMirrored(origin, mirrored, offsetX, offsetY, scaleX, scaleY),
        };
    }

    /// <summary>
    /// Casts the segment to IObserverBase for the axis call with vectors (scaleX, 0, 0), (0,
    /// scaleY, 0), (0, 0, 1), then moves it by the offset plus the origin; the same object is
    /// returned, not a copy.
    /// </summary>
    private IRelatedItems PlaceMirrored(IIfcCoordinate origin, IRelatedItems segment, double offsetX, double offsetY, double scaleX, double scaleY)
    {
        double num1 = origin.GetPositionX();
        double num2 = origin.GetPositionY();
        ((IObserverBase)segment).__nef80a48b37abbd5e98002a1d(new Vector34(scaleX, 0.0d, 0.0d), new Vector34(0.0d, scaleY, 0.0d), new Vector34(0.0d, 0.0d, 1.0d));
        // Move comes after the axis call, so the offset is not itself passed through that call.
        segment.Move(new Vector34(offsetX + num1, offsetY + num2, 0.0d));
        return segment;
    }
}
