/*
 * Wraps an Aspose.Slides shape as a comparison node that holds style changes, a change type, a
 * style target, child nodes and bounds. The width, height and position accessors read and write
 * the wrapped shape directly. The bounds are a snapshot taken in the constructor. For a shape
 * whose runtime type is named GroupShape, the constructor adds one node per direct child to
 * childNodes and chooses the node class from the child's interface.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Slides;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Slides.Styles;

internal sealed class ShapeComparisonItem : MeasureBase
{
  /// <summary>
  /// The wrapped shape; the width, height, X and Y setters change it directly, so they alter the
  /// slide itself.
  /// </summary>
  private readonly IShape shape;
  private List<StyleChangeInfo> styleChanges;
  private ChangeType changeType;
  private ChartTitleStyle styleTarget;
  private List<ComparisonNode3> children;
  /// <summary>
  /// Set once in the constructor from X, Y, Width and Height; later calls to SetWidth, SetLeft and
  /// the like do not update it.
  /// </summary>
  private RectangleF bounds;

  internal ShapeComparisonItem(IShape shape)
  {
    // The two WriteChildren overloads differ: this StyleChangeInfo call sets styleChanges, and the
    // ComparisonNode3 call below sets children.
    this.WriteChildren(new List<StyleChangeInfo>());
    this.WriteStyleTarget(new ComparisonShapeStyle(shape));
    this.shape = shape;
    this.WriteChangeType(ChangeType.None);
    this.WriteChildren(new List<ComparisonNode3>());
    this.WriteBounds(new RectangleF(shape.X, shape.Y, shape.Width, shape.Height));
    // The type-name check accepts only a class named exactly GroupShape, and the casts below rely
    // on it.
    if (this.shape.GetType().Name == "GroupShape")
    {
      if (((GroupShape) this.shape).Shapes.Count > 0)
      {
        foreach (IShape child in ((GroupShape) this.shape).Shapes)
        {
          // Nested groups are skipped here, so the shapes inside them get no nodes from this loop.
          if (child.GetType().Name == "GroupShape")
            continue;
          // The tests run in order, so the first matching interface decides the node class; any
          // other child becomes a plain ShapeComparisonItem, which builds no children unless it is
          // itself a group.
          if (child is IAutoShape)
            this.childNodes.Add(new ShapeItem((IAutoShape) child));
          else if (child is ITable)
            this.childNodes.Add(new TableItem2((ITable) child));
          else if (child is Aspose.Slides.SmartArt.ISmartArt)
            this.childNodes.Add(new SmartArtItem((Aspose.Slides.SmartArt.ISmartArt) child));
          else if (child is Aspose.Slides.Charts.IChart)
            this.childNodes.Add(new ChartComparisonItem((Aspose.Slides.Charts.IChart) child));
          else if (child is IPictureFrame)
            this.childNodes.Add(new PictureShapeChange((IPictureFrame) child));
          else
            this.childNodes.Add(new ShapeComparisonItem(child));
        }
      }
    }
  }

  internal override List<StyleChangeInfo> ReadStyleChanges()
  {
    return this.styleChanges;
  }

  internal override void WriteChildren(List<StyleChangeInfo> a)
  {
    this.styleChanges = a;
  }

  /// <summary>
  /// Reads the shape's IsGrouped flag, which is separate from the type-name check in the
  /// constructor.
  /// </summary>
  internal bool IsGroupedShape()
  {
    return this.shape.IsGrouped;
  }

  internal override float GetWidth()
  {
    return this.shape.Width;
  }

  internal override void SetWidth(float a)
  {
    this.shape.Width = a;
  }

  internal override float GetHeight()
  {
    return this.shape.Height;
  }

  internal override void SetHeight(float a)
  {
    this.shape.Height = a;
  }

  internal override float GetLeft()
  {
    return this.shape.X;
  }

  internal override void SetLeft(float a)
  {
    this.shape.X = a;
  }

  internal override float Bottom()
  {
    return this.shape.Y;
  }

  internal override void SetBottom(float a)
  {
    this.shape.Y = a;
  }

  public override string GetDisplayText()
  {
    return "Shape";
  }

  internal override ChangeType ReadChangeType()
  {
    return this.changeType;
  }

  internal override void WriteChangeType(ChangeType a)
  {
    this.changeType = a;
  }

  internal override ChartTitleStyle ReadStyleTarget()
  {
    return this.styleTarget;
  }

  internal override void WriteStyleTarget(ChartTitleStyle a)
  {
    this.styleTarget = a;
  }

  internal override List<ComparisonNode3> ReadChildren()
  {
    return this.children;
  }

  internal override void WriteChildren(List<ComparisonNode3> a)
  {
    this.children = a;
  }

  /// <summary>
  /// Appends to the list set by WriteChildren(List&lt;ComparisonNode3&gt;), which the constructor
  /// starts as empty.
  /// </summary>
  internal override void AttachChild(ComparisonNode3 a)
  {
    this.ReadChildren().Add(a);
  }

  /// <summary>
  /// Returns the wrapped IShape as an object for callers that need the slide shape.
  /// </summary>
  internal override object ReadSource()
  {
    return this.shape;
  }

  internal override string GetKey()
  {
    return "";
  }

  internal override RectangleF ReadBounds()
  {
    return this.bounds;
  }

  internal override void WriteBounds(RectangleF a)
  {
    this.bounds = a;
  }
}
