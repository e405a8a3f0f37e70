/*
 * Writes text drawing commands for text shapes into an EncodedStreamWriter, working with the
 * RenderContext2 for font flags, font creation and graphics state. DrawText normalises the text,
 * picks font flags and a glyph or styled output path, swaps in a fallback font when glyphs are
 * missing, and hands one or more runs to DrawRun. DrawRun opens a text block, sets font, position,
 * render mode and paint, and writes the string through WriteGlyphText or WriteStyledText. The
 * instance carries the open-block flag, the current text matrix, the last written position and a
 * pending operator between calls. BeginText is idempotent, and the block stays open until a caller
 * invokes EndText.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

internal sealed class TextPainter
{
  private readonly RenderContext2 context;
  private readonly EncodedStreamWriter writer;
  /// <summary>
  /// Set by BeginText and cleared by EndText, so repeated runs share one text block.
  /// </summary>
  private bool inTextBlock;
  /// <summary>
  /// Last origin written, compared in SetTextPosition to skip a redundant move; DrawRun may also
  /// advance lastX by the shape width.
  /// </summary>
  private float lastX;
  private float lastY;
  private TransformMatrix textMatrix;
  /// <summary>
  /// Operator written after each text string; SetTextPosition may swap it for a different one, and
  /// the write methods restore the default afterwards.
  /// </summary>
  private string pendingOperator;

  internal TextPainter(RenderContext2 context, EncodedStreamWriter writer)
  {
    this.context = context;
    this.writer = writer;
  }

  internal void DrawText(TextShape2 shape)
  {
    // Tabs become spaces before font choice, so glyph coverage and word splitting see the expanded
    // text.
    string text = this.ExpandTabs(shape.Text);
    FontFlags flags;
    // Per-family flags from the anri table take precedence; other families use the anrj default.
    if (this.context.anoz().anri().bhyr(shape.Font.FamilyName))
      flags = this.context.anoz().anri()[shape.Font.FamilyName];
    else
      flags = this.context.anoz().anrj();
    bool useGlyphs = true;
    // Only with the buhq bit does the text itself decide the path: useGlyphs becomes false when
    // buvn reports true, and a glyph path without buht or buhw gains buhw.
    if (DictionaryHelpers.MaskEquals((int) flags, (int) FontFlags.buhq))
    {
      useGlyphs = !DataHelper.buvn(text);
      if (useGlyphs && !DictionaryHelpers.MaskEquals((int) flags, (int) FontFlags.buht) && !DictionaryHelpers.MaskEquals((int) flags, (int) FontFlags.buhw))
        flags |= FontFlags.buhw;
    }
    FontSpec fontSpec = shape.Font;
    // Empty text passes HasAllGlyphs, so no fallback is sought for it.
    if (!HasAllGlyphs(fontSpec, text))
      fontSpec = ChooseFallbackFont(fontSpec, text);
    FontResource font = this.context.anpa().bumy(fontSpec, useGlyphs, flags);
    // Normal capitals draw in one run; other modes split into words and draw the segments flagged
    // by ciio in upper case at the small-caps scale.
    if (shape.Font.Capitals == CapitalsMode.Normal)
    {
      this.DrawRun(text, font, shape.Origin, 1f, useGlyphs, shape);
    }
    else
    {
      WordSplitter splitter = new WordSplitter(text);
      PointF origin = shape.Origin;
      while (splitter.MoveNext())
      {
        if (!splitter.Current.ciio())
          this.DrawRun(splitter.Current.ciip(), font, origin, 1f, useGlyphs, shape);
        else
          this.DrawRun(splitter.Current.ciip().ToUpperInvariant(), font, origin, shape.Font.SmallCapsScaleFactor, useGlyphs, shape);
        // The origin advances by akkt of the segment as split, not of its upper-cased form, and
        // every run reuses the text block opened by the first.
        origin.X += shape.Font.akkt(splitter.Current.ciip());
      }
    }
  }

  private void DrawRun(string text, FontResource font, PointF origin, float scale, bool useGlyphs, TextShape2 shape)
  {
    this.BeginText();
    this.context.anph().SetFont(font, shape.Font.SizePoints, this.writer);
    this.context.anph().SetMiterLimit(shape.CharSpace, this.writer);
    this.SetTextPosition(font, origin, scale);
    // An empty or fully transparent outline counts as no outline.
    bool noOutline = shape.OutlineColor.IsEmpty() || shape.OutlineColor.GetAlpha() == 0;
    // Render mode 0 with fill paint is used only for a non-bold font without outline; every other
    // case uses mode 2 with fill paint, or mode 1 without it when the fill is transparent.
    if (noOutline && !font.IsBold())
    {
      this.SetRenderMode(0);
      this.context.anph().SetOpacity(shape.Color, false, this.writer);
    }
    else
    {
      if (shape.Color != ArgbColor.Transparent)
      {
        this.SetRenderMode(2);
        this.context.anph().SetOpacity(shape.Color, false, this.writer);
      }
      else
      {
        this.SetRenderMode(1);
      }
      if (font.IsBold() && noOutline)
      {
        // Bold without outline strokes at one thirtieth of the point size, e.g. 12 pt gives 0.4,
        // in the fill color or, when that is transparent, the outline color.
        float strokeWidth = shape.Font.SizePoints / 30f;
        this.writer.WriteLineValue(StringDecoder.DecodeString(312803599), ActionTarget.bffd(strokeWidth));
        ArgbColor strokeColor = shape.Color != ArgbColor.Transparent ? shape.Color : shape.OutlineColor;
        this.context.anph().SetOpacity(strokeColor, true, this.writer);
      }
      else if (!noOutline && font.IsBold())
      {
        this.writer.WriteLineValue(StringDecoder.DecodeString(312803599), ActionTarget.bffd(shape.OutlineWidth));
        this.context.anph().SetOpacity(shape.OutlineColor, true, this.writer);
      }
      else if (!noOutline)
      {
        this.writer.WriteLineValue(StringDecoder.DecodeString(312803599), ActionTarget.bffd(shape.OutlineWidth));
        this.context.anph().SetOpacity(shape.OutlineColor, true, this.writer);
      }
    }
    if (useGlyphs)
    {
      // The cast requires the font resource from bumy to be a TrueTypeFontBuilder on this path and
      // a StyledTextFormatter on the other, or it throws InvalidCastException.
      bool written = this.WriteGlyphText(text, (TrueTypeFontBuilder) font);
      bool spaced = shape.CharSpace != 0f;
      // When AddTextGlyphs returns false and there is no character spacing, lastX moves by the
      // shape width, so a following run at exactly that origin can skip repositioning.
      if (!written && !spaced)
      {
        this.lastX += shape.Size.Width;
      }
    }
    else
    {
      this.WriteStyledText(text, (StyledTextFormatter) font);
    }
  }

  internal void BeginText()
  {
    // Repeat calls are no-ops, so DrawRun can call this for every run; opening a block resets the
    // pending operator and the tracked text matrix.
    if (this.inTextBlock)
      return;
    this.writer.WriteLine(StringDecoder.DecodeString(312806618));
    this.inTextBlock = true;
    this.pendingOperator = StringDecoder.DecodeString(312806611);
    this.textMatrix = new TransformMatrix();
  }

  internal void EndText()
  {
    if (!this.inTextBlock)
      return;
    this.writer.WriteLine(StringDecoder.DecodeString(312806632));
    this.inTextBlock = false;
  }

  private void SetTextPosition(FontResource font, PointF origin, float scale)
  {
    // Italic fonts get a fixed shear in the third matrix argument; bonp then receives the run
    // scale with MatrixOrder.Prepend.
    TransformMatrix matrix = CreateTextMatrix(font, origin);
    matrix.bonp(scale, scale, MatrixOrder.Prepend);
    // Unless both the new and the previous matrices are exactly (1, 0, 0, -1), the whole matrix is
    // written; relative moves are used only in that plain flipped case.
    if (!IsFlippedIdentity(matrix) || !IsFlippedIdentity(this.textMatrix))
    {
      this.WriteMatrix(matrix);
      this.SavePosition(matrix);
      this.textMatrix = matrix;
    }
    else
    {
      // Same position as last written, so nothing is emitted.
      if (matrix.M31 == this.lastX && matrix.M32 == this.lastY)
        return;
      float deltaX = matrix.M31 - this.textMatrix.M31;
      float deltaY = matrix.M32 - this.textMatrix.M32;
      // A purely vertical move writes no move now: it records deltaY through SetLineWidth when
      // that differs from the stored line spacing, and it switches the operator written after the
      // text; e.g. going from (100, 200) to (100, 214) gives deltaY 14.
      if (deltaX == 0f)
      {
        if (deltaY != this.context.anph().GetState().GetLineSpacing())
          this.context.anph().SetLineWidth(deltaY, this.writer);
        this.pendingOperator = StringDecoder.DecodeString(312688712);
      }
      else if (deltaY == this.context.anph().GetState().GetLineSpacing())
      {
        // Y is negated for the flipped matrix; this form is used when deltaY equals the stored
        // line spacing, e.g. a move of (30, 14) with spacing 14 writes 30 and -14.
        this.writer.WriteLineValueFormat(StringDecoder.DecodeString(312806625), ActionTarget.bffd(deltaX), ActionTarget.bffd(-deltaY));
      }
      else
      {
        // Otherwise the other two-operand form is written, and deltaY becomes the stored line
        // spacing for later comparisons.
        this.writer.WriteLineValueFormat(StringDecoder.DecodeString(312806542), ActionTarget.bffd(deltaX), ActionTarget.bffd(-deltaY));
        this.context.anph().GetState().SetLineSpacing(deltaY);
      }
      this.SavePosition(matrix);
      this.textMatrix = matrix;
    }
  }

  private void WriteMatrix(TransformMatrix matrix)
  {
    this.writer.WriteObject(matrix, StringDecoder.DecodeString(312806559));
  }

  /// <summary>
  /// Uses exact equality joined by non-short-circuit ands, so all four entries must match.
  /// </summary>
  private static bool IsFlippedIdentity(TransformMatrix matrix) => ((matrix.M11 == 1.0 ? 1 : 0) & (matrix.M12 == 0.0 ? 1 : 0) & (matrix.M21 == 0.0 ? 1 : 0) & (matrix.M22 == -1.0 ? 1 : 0)) != 0;

  private static TransformMatrix CreateTextMatrix(FontResource font, PointF origin) => new TransformMatrix(1f, 0.0f, !font.IsItalic() ? 0.0f : 0.34906584f, -1f, origin.X, origin.Y);

  private void SavePosition(TransformMatrix matrix)
  {
    this.lastX = matrix.M31;
    this.lastY = matrix.M32;
  }

  private void SetRenderMode(int mode) => this.context.anph().SetLineJoin(mode, this.writer);

  private bool WriteGlyphText(string text, TrueTypeFontBuilder font)
  {
    this.writer.WriteString(StringDecoder.DecodeString(312689996));
    // Only fonts whose display name contains one particular decoded substring get the four
    // character replacements before glyphs are added.
    if (font.GetDisplayName().IndexOf(StringDecoder.DecodeString(312806548)) != -1)
    {
      text = text.Replace(StringDecoder.DecodeString(312806589), StringDecoder.DecodeString(312806578));
      text = text.Replace(StringDecoder.DecodeString(312806473), StringDecoder.DecodeString(312806494));
      text = text.Replace(StringDecoder.DecodeString(312806485), StringDecoder.DecodeString(312806506));
      text = text.Replace(StringDecoder.DecodeString(312806497), StringDecoder.DecodeString(312806518));
    }
    // AddTextGlyphs writes to the underlying writer between the two delimiters, and its boolean
    // result is passed back to DrawRun.
    bool result = font.AddTextGlyphs(text, this.writer.GetWriter());
    this.writer.WriteLine(StringDecoder.DecodeString(312689988));
    // The pending operator follows the closing delimiter and is then reset to the default, so a
    // vertical-move operator applies to one string only.
    this.writer.WriteLine(this.pendingOperator);
    this.pendingOperator = StringDecoder.DecodeString(312806611);
    return result;
  }

  internal static bool HasAllGlyphs(FontSpec font, string text)
  {
    foreach (char ch in text)
    {
      // A character counts as missing when its glyph lookup equals the font's MissingGlyph.
      if (font.TrueTypeFont.Glyphs.aehx(ch).Equals((object) font.TrueTypeFont.Glyphs.MissingGlyph))
        return false;
    }
    return true;
  }

  public static FontSpec ChooseFallbackFont(FontSpec font, string text)
  {
    FontSpec preferred = (FontSpec) null;
    // The preferred font is created only when the registry finds it in the requested style; the
    // other two are created at the same size and style in every case.
    if (FontRegistry2.GetDefaultInstance().FindFont(StringDecoder.DecodeString(312806413), font.Style) != null)
      preferred = FontRegistry2.GetDefaultInstance().CreateFont(StringDecoder.DecodeString(312806413), font.SizePoints, font.Style);
    FontSpec defaultFont = FontRegistry2.GetDefaultInstance().CreateFont(StringDecoder.DecodeString(312806420), font.SizePoints, font.Style);
    FontSpec alternative = FontRegistry2.GetDefaultInstance().CreateFont(StringDecoder.DecodeString(312485419), font.SizePoints, font.Style);
    // For one specific family the alternative is never tried: the preferred font is returned if it
    // covers the text, otherwise the default.
    if (font.FamilyName == StringDecoder.DecodeString(312485381))
    {
      if (preferred != null && TextPainter.HasAllGlyphs(preferred, text))
        return preferred;
      return defaultFont;
    }
    // Other families try the alternative, then the preferred font; the default is returned without
    // a coverage check.
    if (TextPainter.HasAllGlyphs(alternative, text))
      return alternative;
    if (preferred != null && TextPainter.HasAllGlyphs(preferred, text))
      return preferred;
    return defaultFont;
  }

  private void WriteStyledText(string text, GlyphWidthTable2 formatter)
  {
    this.writer.WriteString(StringDecoder.DecodeString(312689996));
    // MarkCharacters receives the text before it is written, and the same delimiters and
    // pending-operator handling as in WriteGlyphText follow.
    formatter.MarkCharacters(text);
    this.writer.WriteText(text);
    this.writer.WriteLine(StringDecoder.DecodeString(312689988));
    this.writer.WriteLine(this.pendingOperator);
    this.pendingOperator = StringDecoder.DecodeString(312806611);
  }

  private string ExpandTabs(string text)
  {
    // Text without tabs is returned unchanged as the same instance.
    if (text.IndexOf('\t') == -1)
      return text;
    StringBuilder builder = new StringBuilder();
    // Every tab becomes the same fixed number of spaces from anrn rather than padding to a tab
    // stop; with 4, "a\tb" becomes "a    b", and with 0 tabs are simply removed.
    for (int index = 0; (long) index < (long) this.context.anoz().anrn(); ++index)
    {
      char ch = ' ';
      builder.Append(ch);
    }
    string tabReplacement = builder.ToString();
    builder = new StringBuilder();
    foreach (char ch in text)
    {
      if (ch == '\t')
        builder.Append(tabReplacement);
      else
        builder.Append(ch);
    }
    return builder.ToString();
  }
}
