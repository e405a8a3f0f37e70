/*
 * Presents a hyperlink field in a word-processing document as a possible watermark whose text is
 * the link address. Its position, size and rotation come from an optional source shape.
 */
using ZenbeMex.Fields;
using GalnoRas.Watermark.Contents;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.Watermarks
{
  [ComVisible(false)]
  public class WordProcessingTextHyperlinkPossibleWatermark : HyperlinkPossibleWatermark
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly FieldHyperlink hyperlink;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.Drawing.Shape sourceShape;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ContentPart parent;

    public override ContentPart Parent => this.parent;

    /// <summary>
    /// Each geometry property returns 0 when no source shape is set, so a hyperlink without a shape
    /// reports a zero-size box at the origin.
    /// </summary>
    public override double Width => this.sourceShape == null ? 0.0 : this.sourceShape.Width;

    public override double Height => this.sourceShape == null ? 0.0 : this.sourceShape.Height;

    public override double X => this.sourceShape == null ? 0.0 : this.sourceShape.Left;

    public override double Y => this.sourceShape == null ? 0.0 : this.sourceShape.Top;

    public override double RotateAngle => this.sourceShape == null ? 0.0 : this.sourceShape.Rotation;

    public override string Text
    {
      get => this.hyperlink.Address;
      // Assigning Text rewrites the hyperlink's target address.
      set => this.hyperlink.Address = value;
    }

    public override UnitOfMeasurement UnitOfMeasurement => UnitOfMeasurement.Point;

    internal override void Detach()
    {
      // Removal unlinks the field.
      this.hyperlink.Unlink();
    }
  }
}
