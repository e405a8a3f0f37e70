/*
 * Holds an ordered list of path segments and combines them: bounds are the union of each segment's
 * bounds, Paint paints them in order, and GetSegments flattens them into line pieces. GetSegments
 * joins each open segment to the next segment that has geometry with a straight connector, and
 * when the shape is closed it also links the last open figure back to the first. FindNextFigure
 * supplies that next segment by scanning forward with wrap-around and returns it with its index in
 * a ShapeCursor.
 */
using System;
using System.Collections.Generic;

#nullable disable
namespace ZenviNor;

[Serializable]
internal sealed class CompositeShape : ShapeBase4
{
  /// <summary>
  /// When true, GetSegments adds connectors that close the path back to its start.
  /// </summary>
  private bool closed;
  private readonly List<PathSegment2> items = new List<PathSegment2>();

  public PathSegment2[] GetItems() => this.items.ToArray();

  public override RectangleF GetBounds()
  {
    RectangleF[] rects = new RectangleF[this.items.Count];
    for (int index = 0; index < this.items.Count; ++index)
      rects[index] = this.items[index].GetBounds();
    return GeometryHelper2.UnionBounds(rects);
  }

  public bool IsClosed() => this.closed;

  public void SetClosed(bool value) => this.closed = value;

  /// <summary>
  /// num1 holds the index of the first open segment of the current run and num2 the latest; both
  /// are reset whenever a run cannot be continued. Segments without geometry add nothing, and
  /// segments that are self-closed or not ICursorState add their pieces without connectors.
  /// </summary>
  public LinePoints[] GetSegments()
  {
    List<LinePoints> qVecCloseBeizers = new List<LinePoints>();
    int index1;
    int num1 = -1;
    int num2 = -1;
    for (int index3 = 0; index3 < this.items.Count; ++index3)
    {
      PathSegment2 segment = this.items[index3];
      if (segment.HasGeometry())
      {
        LinePoints[] sizePreservingCurves = segment.GetLinePoints();
        qVecCloseBeizers.AddRange((IEnumerable<LinePoints>) sizePreservingCurves);
        ICursorState cursor = segment as ICursorState;
        if (cursor != null && !cursor.IsSelfClosed())
        {
          if (num1 < 0)
          {
            num1 = index3;
          }
          else
          {
            num2 = index3;
          }
          index1 = 0;
          bool flag1 = false;
          CompositeShape.ShapeCursor figure = this.FindNextFigure(index3);
          if (figure.GetItem() != null)
          {
            // A connector goes to the next open segment when it lies later in the list, or, for a
            // closed shape, when the search wrapped back to the run's first segment. Example:
            // closed A, B, C, all open, gives A to B, B to C, then C to A, after which the wrap
            // ends the loop; if not closed, the C to A link is not added.
            if (figure.GetItem() is ICursorState nextFigurePrimitive && !nextFigurePrimitive.IsSelfClosed() && (figure.GetIndex() > index3 || figure.GetIndex() < index3 && figure.GetIndex() == num1 && this.closed))
            {
              qVecCloseBeizers.Add((LinePoints) new LineSegmentShape(cursor.EndPoint(), nextFigurePrimitive.GetPosition()));
              flag1 = true;
            }
            else
            {
              // Otherwise a closed shape links the run's last open segment back to its first,
              // provided a second member of the run was recorded.
              if (this.closed && num1 >= 0 && num2 > 0)
              {
                qVecCloseBeizers.Add((LinePoints) new LineSegmentShape(((ICursorState) this.items[num2]).EndPoint(), ((ICursorState) this.items[num1]).GetPosition()));
                flag1 = true;
              }
              num1 = -1;
              num2 = -1;
            }
            // Jumping to the found index minus one lets the loop increment land on it, skipping
            // the geometry-free items between; a wrapped result means every later item has been
            // handled, so the loop stops after this segment.
            if (figure.GetIndex() > index3)
              index3 = figure.GetIndex() - 1;
            else
              index1 = 1;
          }
          else
            index1 = 1;
          // If no connector was added, a closed shape still closes this segment on itself when its
          // pieces do not already end where they start.
          if (this.closed && !flag1 && sizePreservingCurves.Length > 1 && sizePreservingCurves[0].StartPoint() != sizePreservingCurves[sizePreservingCurves.Length - 1].EndPoint())
            qVecCloseBeizers.Add((LinePoints) new LineSegmentShape(sizePreservingCurves[sizePreservingCurves.Length - 1].EndPoint(), sizePreservingCurves[0].StartPoint()));
          if (index1 != 0)
            break;
        }
      }
    }
    return qVecCloseBeizers.ToArray();
  }

  public void AddItem(PathSegment2 item) => this.items.Add(item);

  public void AddItems(PathSegment2[] range) => this.items.AddRange((IEnumerable<PathSegment2>) range);

  public void RemoveItem(PathSegment2 item) => this.items.Remove(item);

  public void RemoveItems(PathSegment2[] range)
  {
    foreach (PathSegment2 segment in range)
      this.items.Remove(segment);
  }

  /// <summary>
  /// Each reversible segment is flipped first, then the order of the list, so the whole path runs
  /// backward.
  /// </summary>
  public void ReverseItems()
  {
    ICursorState cursor = (ICursorState) null;
    foreach (PathSegment2 segment in this.items)
    {
      cursor = segment as ICursorState;
      if (cursor != null)
        cursor.Reverse();
    }
    this.items.Reverse();
  }

  public override RectangleF GetBounds(AffineMatrix7 context)
  {
    RectangleF[] rects = new RectangleF[this.items.Count];
    for (int index = 0; index < this.items.Count; ++index)
      rects[index] = this.items[index].GetBounds(context);
    return GeometryHelper2.UnionBounds(rects);
  }

  public override RectangleF GetBounds(
    AffineMatrix7 context,
    StrokeStyle3 hit)
  {
    RectangleF[] rects = new RectangleF[this.items.Count];
    for (int index = 0; index < this.items.Count; ++index)
      rects[index] = this.items[index].GetBounds(context, hit);
    return GeometryHelper2.UnionBounds(rects);
  }

  public override void Paint(AffineMatrix7 context)
  {
    foreach (PathSegment2 segment in this.items)
      segment.Paint(context);
  }

  /// <summary>
  /// Scans forward from index, wrapping to 0, for the next item with geometry; if it comes back to
  /// index first, the cursor's item stays null and its index equals the start. With a single item
  /// the search ends at once.
  /// </summary>
  private CompositeShape.ShapeCursor FindNextFigure(int index)
  {
    CompositeShape.ShapeCursor figure = new CompositeShape.ShapeCursor();
    figure.SetIndex(index);
    while (figure.GetItem() == null)
    {
      figure.SetIndex(figure.GetIndex() + 1);
      if (figure.GetIndex() == this.items.Count)
        figure.SetIndex(0);
      if (figure.GetIndex() == index)
        break;
      PathSegment2 segment = this.items[figure.GetIndex()];
      if (segment.HasGeometry())
        figure.SetItem(segment);
    }
    return figure;
  }

  private sealed class ShapeCursor
  {
    private PathSegment2 item;
    private int index;

    public PathSegment2 GetItem() => this.item;

    public void SetItem(PathSegment2 aNext) => this.item = aNext;

    public int GetIndex() => this.index;

    public void SetIndex(int value) => this.index = value;
  }
}
