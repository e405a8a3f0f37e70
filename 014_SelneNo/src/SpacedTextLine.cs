/*
 * Lays out text runs with a fixed gap between them. AddMatchingItems asks the host's text frame to
 * split text into runs, then lays out each run. After base layout, each run is moved down by its
 * own height. Height measurement adds LineSpacing per item, while the overall value adds it only
 * between items.
 */
#nullable disable
using System.Drawing;

internal sealed class SpacedTextLine : ImageElement
{
  protected float LineSpacing;

  public SpacedTextLine(float width, FloatQuad2 fillFormatNode, float lineSpacing, TextLayoutHost cluster)
    : base(width, fillFormatNode, cluster)
  {
    this.LineSpacing = lineSpacing;
  }

  public void AddMatchingItems(string text)
  {
    foreach (TextRun run in this.chdd.GetTextFrame().__n8a33edc467fe7dd70bf1e115(text, (ImageElement) this))
      this.LayoutItem((PositionedElement) run);
  }

  public override float __ndba8509ec36716f388f40b3e()
  {
    // When __n438798fc5c736670c3bcfdfa() is n > 0, (n − 1) × LineSpacing is added to the base
    // value. For example, n = 3 with spacing 4 adds 8. When n ≤ 0 the result is 0.
    return this.__n438798fc5c736670c3bcfdfa() <= 0 ? 0.0f : base.__ndba8509ec36716f388f40b3e() + (float) (this.__n438798fc5c736670c3bcfdfa() - 1) * this.LineSpacing;
  }

  public override PositionedElement LayoutItem(PositionedElement a)
  {
    PositionedElement item = base.LayoutItem(a);
    SizeF size = item.Size();
    // The offset is applied after base.LayoutItem, so it adds to any position the base layout set.
    item.OffsetY(size.Height);
    return item;
  }

  public override ImageElement __nf19aefe3daf42d14684b9a72()
  {
    // The copy keeps the width, padding, spacing, host, location and chdh() value.
    SpacedTextLine copy = new SpacedTextLine(this.chdf, this.Padding(), this.LineSpacing, this.chdd);
    copy.Location(this.Location());
    copy.__ncb8403bed22c021572985387(this.chdh());
    return (ImageElement) copy;
  }

  protected override float MeasureItemHeight(PositionedElement a)
  {
    // Every item is measured with one gap added below it.
    return a.Size().Height + this.LineSpacing;
  }

  public void ApplyMode(ArgbColor mode)
  {
    foreach (TextRun run in this)
      run.SetBrush(mode);
  }

  public override SceneNode[] GetChildNodes()
  {
    // A transparent colour counts as unset and leaves the run brushes untouched.
    if (this.chdh() != null && this.chdh().cnvj() != ArgbColor.Transparent)
    {
      foreach (TextRun run in this)
        run.SetBrush(this.chdh().cnvj());
    }
    return base.GetChildNodes();
  }
}
