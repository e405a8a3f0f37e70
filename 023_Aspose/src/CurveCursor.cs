/*
 * Positions a reusable cursor at a point along a segment and classifies the curve there;
 * ChooseSide sets every field.
 */
using System;

internal sealed class CurveCursor {
  public CurveCursor nextCursor;
  public Segment2D source;
  public Arc curveSegment;
  public double position;
  public Bounds bounds;
  public bool isReady;
  public CurveCursor() {
  }
  public SideResult ChooseSide(Segment2D segment, double fraction) {
    nextCursor=null;
    source=segment;
    // Linear blend: fraction 0 gives segment.mhv() and 1 gives segment.d().mhv(); with 10 and 20,
    // fraction 0.25 gives 12.5.
    position=segment.mhv()*(1d-fraction)+segment.d().mhv()*fraction;
    CurveGeometry geometry=segment.mhp();
    bounds=geometry.lmg(position);
    curveSegment=geometry.lme(position);
    isReady=true;
    // Equal magnitudes fall through to Horizontal.
    if (!(Math.Abs(bounds.d())<Math.Abs(bounds.v())))
      return SideResult.Horizontal;
    return SideResult.Vertical;
  }
}
