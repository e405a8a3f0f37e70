/*
 * Lays out one line of border-style items between a start and an end position. The constructor
 * copies the source items and trims them, then sums the offsets of Fixed and Proportional items
 * and collects the Fill of every source item into the bounds. SetLocation records the start and
 * places each item with Arrange, or with Justify, moving leftward from the right edge when the
 * shape's metrics are right-to-left. GetLocation then groups the items' shadings under a
 * translation built from the stored values.
 */
using System;
using System.Drawing.Drawing2D;
using System.Text;

internal sealed class TextLineLayout2 : IShapeCoordinates
{
  private bool closed;
  private readonly Size3 bounds = new Size3();
  private double proportionalWidth;
  private readonly ItemList<IBorderStyle> sourceItems;
  private readonly IShapeNode shapeNode;
  /// <summary>
  /// Working copy that TrimItems makes from sourceItems; sourceItems itself is never changed here.
  /// </summary>
  private ItemList<IBorderStyle> items;
  private double fixedWidth;
  private double height;
  private double width;

  public TextLineLayout2(ItemList<IBorderStyle> sourceItems, IShapeNode shapeNode)
  {
    this.sourceItems = sourceItems;
    this.shapeNode = shapeNode;
    // Must run before Recalculate, which reads items.
    this.TrimItems();
    this.Recalculate();
  }

  private void Recalculate()
  {
    this.proportionalWidth = 0.0;
    this.fixedWidth = 0.0;
    this.bounds.Clear();
    for (int index = 0; index < this.items.Count(); ++index)
    {
      IBorderStyle item = this.items.Get(index);
      switch (item.Unit)
      {
        // Here break only leaves the switch, so None items add nothing and the loop continues.
        case IRuleStyle.None:
          break;
        case IRuleStyle.Fixed:
          this.fixedWidth += item.Offset;
          continue;
        case IRuleStyle.Proportional:
          this.proportionalWidth += item.Offset;
          continue;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
    // Bounds are taken from every source item, including the ones TrimItems dropped.
    for (int index = 0; index < this.sourceItems.Count(); ++index)
      this.bounds.Add(this.sourceItems.Get(index).Fill);
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder();
    foreach (IBorderStyle item in this.sourceItems.Enumerate())
      stringBuilder.Append((object) item);
    return stringBuilder.ToString();
  }

  public void SetLocation(LineAlignment alignment, double start, double end)
  {
    // The start is stored through SetWidth into the height field, which GetLocation later uses as
    // its first translation offset.
    this.SetWidth(start);
    double available = end - start;
    // Example: with available 100 and used 30, Center offsets the items by 35 and End by 70.
    double used = this.proportionalWidth + this.fixedWidth;
    switch (alignment)
    {
      case LineAlignment.Start:
        this.Arrange(0.0);
        break;
      case LineAlignment.Center:
        this.Arrange((available - used) / 2.0);
        break;
      case LineAlignment.End:
        this.Arrange(available - used);
        break;
      case LineAlignment.Justify:
        this.Justify(available);
        break;
      default:
        throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076937274));
    }
  }

  private void Justify(double available)
  {
    bool rightToLeft = this.shapeNode.GetMetrics().IsRightToLeft();
    // Example: available 100, fixed 20 and proportional 40 give a scale of 2, so a proportional
    // item with offset 10 gets spacing 20 while fixed items keep their offset.
    double scale = (available - this.fixedWidth) / this.proportionalWidth;
    // Right-to-left starts at the right edge and places each item at the position minus its width,
    // moving leftward.
    double position = rightToLeft ? available : 0.0;
    for (int index = 0; index < this.items.Count(); ++index)
    {
      IBorderStyle item = this.items.Get(index);
      item.Spacing = item.Unit == IRuleStyle.Proportional ? item.Offset * scale : item.Offset;
      item.SetSpacing(rightToLeft ? position - item.Width : position);
      position += rightToLeft ? -item.Width : item.Width;
    }
  }

  private void Arrange(double start)
  {
    bool rightToLeft = this.shapeNode.GetMetrics().IsRightToLeft();
    // Right-to-left begins at start plus the whole used width, so the run still occupies the same
    // span as left-to-right.
    double position = rightToLeft ? start + this.proportionalWidth + this.fixedWidth : start;
    for (int index = 0; index < this.items.Count(); ++index)
    {
      IBorderStyle item = this.items.Get(index);
      item.Spacing = item.Offset;
      item.SetSpacing(rightToLeft ? position - item.Width : position);
      position += rightToLeft ? -item.Width : item.Width;
    }
  }

  public Drawable GetLocation()
  {
    ShapeGroup group = new ShapeGroup(null);
    for (int index = 0; index < this.items.Count(); ++index)
    {
      IBorderStyle item = this.items.Get(index);
      group.Add((Drawable) item.Shading);
    }
    group.Transform = new TransformMatrix();
    // GetHeight holds the start from SetLocation and GetWidth holds the value from SetX.
    group.Transform.Translate((float) this.GetHeight(), (float) this.GetWidth(), MatrixOrder.Prepend);
    return group;
  }

  private void TrimItems()
  {
    this.items = this.sourceItems.Copy();
    // Drops items while the list is non-empty and Peek returns one that is not Fixed; an empty
    // list or a Fixed item ends the loop.
    while (this.Items().HasItems() && this.items.Peek().Unit != IRuleStyle.Fixed)
      this.items.Drop(1);
  }

  public IMarginsSource GetBounds() => this.bounds;

  public bool IsClosed() => this.closed;

  public void SetClosed(bool value) => this.closed = value;

  public double GetWidth() => this.width;

  public void SetX(double value) => this.width = value;

  public double GetHeight() => this.height;

  public void SetWidth(double value) => this.height = value;

  public ItemList<IBorderStyle> Items() => this.items;

  internal ItemList<IBorderStyle> SourceItems() => this.sourceItems;
}
