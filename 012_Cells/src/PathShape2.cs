/*
 * Draws a fixed preset outline from static path tables on a 21600 by 21600 grid, scaled to the
 * shape's bounds. Three adjust values collected from the shape feed the geometry.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class PathShape2 : ShapeBase2
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly Point[] vertices;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly ushort[] segmentInfo;

  /// <summary>
  /// Segment entries use 327, 328 and 329 as operands. These are the adjustment ids that
  /// RenderBorders reads into adjustValues.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly SegmentType[] segments;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly Point[] handles;

  /// <summary>
  /// Holds the values for adjustments 327, 328 and 329, in that order. It starts as zeros and
  /// persists between calls.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int[] adjustValues;

    internal PathShape2(Canvas canvas, float left, float top, ElementContext context) : base(canvas, left, top, context)
    {
        this.adjustValues = new int[3];
    }

  static PathShape2()
  {
    Point[] array = new Point[13];
    array[0] = new Point(0, 0);
    array[1] = new Point((int) int.MinValue, 0);
    array[2] = new Point(-2147483647, -2147483646);
    array[3] = new Point(-2147483647, -2147483645);
    array[4] = new Point(-2147483647, -2147483644);
    array[5] = new Point(-2147483643, -2147483642);
    array[6] = new Point(-2147483641, -2147483642);
    array[7] = new Point(-2147483640, -2147483642);
    array[8] = new Point(-2147483639, -2147483638);
    array[9] = new Point(-2147483639, -2147483637);
    array[10] = new Point(-2147483639, -2147483636);
    array[11] = new Point(-2147483635, 21600);
    array[12] = new Point(21600, 21600);
    PathShape2.vertices = array;
    ushort[] numArray = new ushort[2];
    numArray[0] = 8196;
    numArray[1] = 32768;
    PathShape2.segmentInfo = numArray;
    SegmentType[] segmentArray = new SegmentType[14];
    segmentArray[0] = new SegmentType((ushort) 8193, (ushort) 327, 1, 2);
    segmentArray[1] = new SegmentType((ushort) 8192, (ushort) 327, 0, 0);
    segmentArray[2] = new SegmentType((ushort) 8193, (ushort) 328, 1, 4);
    segmentArray[3] = new SegmentType((ushort) 8193, (ushort) 328, 1, 2);
    segmentArray[4] = new SegmentType((ushort) 8193, (ushort) 328, 3, 4);
    segmentArray[5] = new SegmentType((ushort) 24578, (ushort) 1031, 327, 0);
    segmentArray[6] = new SegmentType((ushort) 8192, (ushort) 328, 0, 0);
    segmentArray[7] = new SegmentType((ushort) 24578, (ushort) 327, 329, 0);
    segmentArray[8] = new SegmentType((ushort) 24578, (ushort) 1031, 329, 0);
    segmentArray[9] = new SegmentType((ushort) 8192, (ushort) 329, 0, 0);
    segmentArray[10] = new SegmentType((ushort) 24578, (ushort) 328, 1035, 0);
    segmentArray[11] = new SegmentType((ushort) 8194, (ushort) 328, 21600, 0);
    segmentArray[12] = new SegmentType((ushort) 8194, (ushort) 1035, 21600, 0);
    segmentArray[13] = new SegmentType((ushort) 8194, (ushort) 329, 21600, 0);
    PathShape2.segments = segmentArray;
    PathShape2.handles = new Point[0];
  }

    internal override void RenderBorders()
    {
        // The float bounds are truncated toward zero when cast to int.
        int x = (int) this.Shape.rlq();
        int y = (int) this.Shape.rlr();
        int width = (int) this.Shape.rlo();
        int height = (int) this.Shape.rlp();
        RectangleF rectangle = new RectangleF((float) x, (float) y, (float) width, (float) height);
        ArrayList sortedList = this.Shape.rkv.amgj;
        int obj = 0;
        int obj2 = 0;
        int obj3 = 0;
        // adjustValues is replaced only when the shape has adjustments, so with an empty list the
        // previous values stay in use. When the list is not empty, missing ids become 0, and for
        // duplicate ids the last one wins.
        if (sortedList.Count > 0)
        {
          foreach (ShapeAdjustment item in sortedList)
          {
            if (item.aygn() == 327)
            {
              obj = Convert.ToInt32(item.aygm());
            }
            if (item.aygn() == 328)
            {
              obj2 = Convert.ToInt32(item.aygm());
            }
            if (item.aygn() == 329)
            {
              obj3 = Convert.ToInt32(item.aygm());
            }
          }
          this.adjustValues = new int[3]{ obj, obj2, obj3 };
        }
        // The geometry takes the static tables, the current adjust values, a 21600 by 21600
        // coordinate space and an int.MinValue pair.
        ShapeGeometry3 pathBuilder = new ShapeGeometry3(PathShape2.vertices, PathShape2.segmentInfo, PathShape2.segments, this.adjustValues, (Guide[]) null, 21600, 21600, int.MinValue, int.MinValue, PathShape2.handles);
        ShapeDrawing gpath = new ShapeDrawing((ShapeKind5) 40, x, y, width, height, this.Shape.rlw().nzp(), this.Shape.rlw().nzt(), this.Shape.rlv().arxa(), pathBuilder);
        // The style settings are applied before the final uet call, which takes the bounding
        // rectangle.
        gpath.uet((float) this.Shape.rls());
        gpath.ueu(this.Shape.rmu());
        gpath.uet(this.Shape.rmt());
        gpath.uet(this.bird, this.Shape, rectangle);
    }
}
