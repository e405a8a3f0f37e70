/// <summary>
/// Holds one mutable set of drawing state, each part exposed through a plain getter and setter:
/// transform, fill and stroke paints, colors and opacities, font and size, spacing values, cap,
/// weight, text mode and miter limit. Defaults are black colors, opacity 1, word spacing 1 and
/// miter limit 10, with the other numbers at zero and no font. Clone makes a shallow copy and then
/// replaces only its transform with the matrix's bonw result, so the font and paint descriptors
/// stay shared references between original and copy.
/// </summary>
internal sealed class GraphicsState4
{
  private TransformMatrix matrix = new TransformMatrix();
  private ModeDescriptor fillPaint = ModeDescriptor.GetModeTwo();
  private ModeDescriptor strokePaint = ModeDescriptor.GetModeTwo();
  private ArgbColor fillColor = ArgbColor.Black;
  private ArgbColor strokeColor = ArgbColor.Black;
  private float fillOpacity = 1f;
  private float strokeOpacity = 1f;
  /// <summary>
  /// TextPainter stores the last vertical text step here and compares each new step against it to
  /// choose which positioning operator to write.
  /// </summary>
  private float lineSpacing;
  private FontResource font;
  private float fontSize;
  private int lineCap;
  private float charSpacing;
  private float wordSpacing = 1f;
  private int fontWeight;
  private int textMode;
  private float miterLimit = 10f;

  internal GraphicsState4()
  {
  }

  internal GraphicsState4 Clone()
  {
    // MemberwiseClone copies the fields shallowly, so reference fields point at the same objects
    // in both states until the matrix is replaced on the next line.
    GraphicsState4 copy = (GraphicsState4) this.MemberwiseClone();
    copy.matrix = this.matrix.bonw();
    return copy;
  }

  internal TransformMatrix GetMatrix() => this.matrix;

  internal void SetMatrix(TransformMatrix value) => this.matrix = value;

  internal ModeDescriptor GetFillPaint() => this.fillPaint;

  internal void SetFillPaint(ModeDescriptor value) => this.fillPaint = value;

  internal ModeDescriptor GetStrokePaint() => this.strokePaint;

  internal void SetStrokePaint(ModeDescriptor value) => this.strokePaint = value;

  internal ArgbColor GetFillColor() => this.fillColor;

  internal void SetFillColor(ArgbColor value) => this.fillColor = value;

  internal float GetFillOpacity() => this.fillOpacity;

  internal void SetFillOpacity(float value) => this.fillOpacity = value;

  internal float GetStrokeOpacity() => this.strokeOpacity;

  internal void SetStrokeOpacity(float value) => this.strokeOpacity = value;

  internal ArgbColor GetStrokeColor() => this.strokeColor;

  internal void SetStrokeColor(ArgbColor value) => this.strokeColor = value;

  internal float GetLineSpacing() => this.lineSpacing;

  internal void SetLineSpacing(float value) => this.lineSpacing = value;

  internal FontResource GetFont() => this.font;

  internal void SetFont(FontResource value) => this.font = value;

  internal float GetFontSize() => this.fontSize;

  internal void SetFontSize(float value) => this.fontSize = value;

  internal int GetLineCap() => this.lineCap;

  internal void SetLineCap(int value) => this.lineCap = value;

  internal float GetCharSpacing() => this.charSpacing;

  internal void SetCharSpacing(float value) => this.charSpacing = value;

  internal float GetWordSpacing() => this.wordSpacing;

  internal void SetWordSpacing(float value) => this.wordSpacing = value;

  internal int GetFontWeight() => this.fontWeight;

  internal void SetFontWeight(int value) => this.fontWeight = value;

  internal int GetTextMode() => this.textMode;

  internal void SetTextMode(int value) => this.textMode = value;

  internal float GetMiterLimit() => this.miterLimit;

  internal void SetMiterLimit(float value) => this.miterLimit = value;
}
