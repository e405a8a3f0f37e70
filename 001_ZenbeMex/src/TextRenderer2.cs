/*
 * Renders a text run as one image per visible character, with one of three effect kinds applied,
 * and caches those images at two levels. RenderGlyphs sets the color inversion and glyph size from
 * the run, then asks GetGlyphImage for each code point's bytes. GetGlyphImage looks in a per-kind
 * cache keyed by font, effect size, code point and color, and on a miss falls back to
 * GetEffectImage, which builds on the plain glyph from GetBaseGlyphImage. The cache chosen depends
 * on glyphSize and the keys on invertColors, so both must be set before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

#nullable disable
internal sealed class TextRenderer2
{
  /// <summary>
  /// Set from the run at the start of each RenderGlyphs call and read by every cache key and by
  /// RenderGlyphImage, so it carries state between calls.
  /// </summary>
  private bool invertColors;
  private readonly ILayoutContext layoutContext;
  /// <summary>
  /// There are two parallel cache sets: the small ones serve glyph size 26 and the large ones any
  /// other size, so images rendered at different sizes never mix.
  /// </summary>
  private readonly StringKeyedDictionary<NodeList2<byte[]>> smallGlyphCache = new StringKeyedDictionary<NodeList2<byte[]>>();
  private readonly StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> smallSharpCache = new StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>>();
  private readonly StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> smallSoftCache = new StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>>();
  private readonly StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> smallExpandedCache = new StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>>();
  private readonly StringKeyedDictionary<NodeList2<byte[]>> largeGlyphCache = new StringKeyedDictionary<NodeList2<byte[]>>();
  private readonly StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> largeSharpCache = new StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>>();
  private readonly StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> largeSoftCache = new StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>>();
  private readonly StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> largeExpandedCache = new StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>>();
  /// <summary>
  /// Once RenderGlyphs has run, this holds 26 or 70, as returned by GetLineHeight.
  /// </summary>
  private int glyphSize = 26;

  internal TextRenderer2(ILayoutContext context) => this.layoutContext = context;

  /// <summary>
  /// Uses the color from mapper.bypi(0) and then composes the group's matrix. The run's own
  /// transform, if any, is prepended, and the mapper's transform for the run's rectangle, sized by
  /// run width and line height, is appended.
  /// </summary>
  internal GroupShape4 Render(ClusterRun run, ShadowEffect effect, ColorContext context)
  {
    ayi mapper = new ayi(effect, context);
    GroupShape4 group = this.RenderGlyphs(run, mapper.bypi(0), (float) effect.Distance(), effect.Kind());
    RectangleF dst = new RectangleF(run.aifd(), new SizeF(run.aife().Width, run.aieu().GetLineHeight()));
    if (run.aifb() != (AffineMatrix) null)
      group.aifb().Multiply(run.aifb(), MatrixOrder.Prepend);
    group.aifb().Multiply(mapper.agrb(dst), MatrixOrder.Append);
    return group;
  }

  /// <summary>
  /// Takes the color from the element and the distance and kind from eyae and aduk, and adds no
  /// extra transform.
  /// </summary>
  internal GroupShape4 Render(ClusterRun run, FormulaElement element, ColorContext context)
  {
    ColorValue color = element.adun().cajk(context, (IPathHolder) null);
    return this.RenderGlyphs(run, color, (float) element.eyae(), element.aduk());
  }

  internal GroupShape4 Render(ClusterRun run, ExpressionSource expression, ColorContext context)
  {
    ColorValue color = expression.adun().cajk(context, (IPathHolder) null);
    return this.RenderGlyphs(run, color, (float) expression.efzq(), expression.aduk());
  }

  private GroupShape4 RenderGlyphs(ClusterRun run, ColorValue color, float distance, EffectKindEnum kind)
  {
    if (kind != EffectKindEnum.emz && kind != EffectKindEnum.dpw && kind != EffectKindEnum.ala)
      throw new ArgumentException();
    this.invertColors = run.aiev().azhc();
    this.SetGlyphSize(GetLineHeight(run.aieu().GetSize()));
    // ala glyphs render at twice the glyph size. With a glyph size of 70, kind ala and a 14-point
    // font, renderSize is 140 and scale is 0.1.
    int renderSize = kind == EffectKindEnum.ala ? this.GetGlyphSize() * 2 : this.GetGlyphSize();
    float scale = run.aieu().GetSize() / (float) renderSize;
    float lineHeight = run.aieu().GetLineHeight();
    GroupShape4 child = new GroupShape4(null);
    int effectSize = UnitConverter4.dorq((double) distance);
    // margin pads each image on every side by the distance scaled to the run's font size.
    // effectSize uses the unscaled distance instead and serves as a cache key.
    float margin = (float) UnitConverter4.dosa(UnitConverter4.dorq((double) ((float) ((double) distance * (double) scale))));
    PointF position = new PointF(run.aifi() - margin, run.aiff() - margin);
    IEnumerator<int> enumerator = new CodePointEnumerable(run.aiey()).GetEnumerator();
    try
    {
      while (enumerator.MoveNext())
      {
        int current = enumerator.Current;
        float width = run.aieu().GetCharWidth(current);
        // Whitespace and zero-width characters get no image, but the pen still advances by their
        // width.
        if ((double) width > 0.0 && !char.IsWhiteSpace((char) current))
        {
          byte[] imageBytes = this.GetGlyphImage(run.aieu(), current, effectSize, color, kind);
          ImageNode2 image = new ImageNode2(position, new SizeF(width + 2f * margin, lineHeight + 2f * margin), imageBytes);
          child.bwow((LayoutNode2) image);
        }
        position += new SizeF(width, 0.0f);
      }
    }
    finally
    {
      if (enumerator != null)
        enumerator.Dispose();
    }
    // A fresh matrix is assigned so that the shadow Render can multiply into it.
    child.aifb(new AffineMatrix());
    return child;
  }

  private byte[] GetGlyphImage(FontRun font, int codePoint, int effectSize, ColorValue color, EffectKindEnum kind)
  {
    // The cache is chosen after glyphSize has been set, so the small or large set matches the
    // current run.
    StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> cache;
    switch (kind)
    {
      case EffectKindEnum.ala:
        cache = this.GetExpandedCache();
        break;
      case EffectKindEnum.emz:
        cache = this.GetSoftCache();
        break;
      default:
        if (kind != EffectKindEnum.dpw)
          throw new ArgumentException();
        cache = this.GetSharpCache();
        break;
    }
    string fontKey = font.Describe() + (this.invertColors ? "\u0001i" : "");
    NodeList2<NodeList2<NodeList2<byte[]>>> byFont = cache[fontKey];
    if (byFont == null)
    {
      byFont = new NodeList2<NodeList2<NodeList2<byte[]>>>();
      cache[fontKey] = byFont;
    }
    NodeList2<NodeList2<byte[]>> bySize = byFont[effectSize];
    if (bySize == null)
    {
      bySize = new NodeList2<NodeList2<byte[]>>();
      byFont[effectSize] = bySize;
    }
    NodeList2<byte[]> byCodePoint = bySize[codePoint];
    if (byCodePoint == null)
    {
      byCodePoint = new NodeList2<byte[]>();
      bySize[codePoint] = byCodePoint;
    }
    // The base color slot holds the uncolored effect image. Other colors are derived from it once
    // by wfy.esyq and stored in their own slot, so a repeated request for the same color returns
    // the cached bytes.
    int colorIndex = color.azhd();
    if (byCodePoint[colorIndex] == null)
    {
      int baseColorIndex = ColorValue.azbo.azhd();
      byte[] imageBytes = byCodePoint[baseColorIndex];
      if (imageBytes == null)
      {
        imageBytes = this.GetEffectImage(font, codePoint, effectSize, kind);
        byCodePoint[baseColorIndex] = imageBytes;
      }
      byCodePoint[colorIndex] = wfy.esyq(imageBytes, color);
    }
    return byCodePoint[colorIndex];
  }

  private byte[] GetEffectImage(FontRun font, int codePoint, int effectSize, EffectKindEnum kind)
  {
    byte[] imageBytes = this.GetBaseGlyphImage(font, codePoint, kind);
    // ala always applies wfy.esyr. emz and dpw apply wfy.esyq with different flags only when
    // effectSize is nonzero, and otherwise return the plain glyph.
    switch (kind)
    {
      case EffectKindEnum.ala:
        return wfy.esyr(imageBytes, effectSize, true);
      case EffectKindEnum.emz:
        if (effectSize != 0)
          return wfy.esyq(imageBytes, effectSize, true, true);
        break;
      default:
        if (kind != EffectKindEnum.dpw)
          throw new ArgumentException();
        if (effectSize != 0)
          return wfy.esyq(imageBytes, effectSize, true);
        break;
    }
    return imageBytes;
  }

  /// <summary>
  /// Plain glyph images are keyed by font description, render size, color inversion and code point.
  /// They are shared by every effect size.
  /// </summary>
  private byte[] GetBaseGlyphImage(FontRun font, int codePoint, EffectKindEnum kind)
  {
    StringKeyedDictionary<NodeList2<byte[]>> cache = this.GetGlyphCache();
    string fontKey = font.Describe() + (kind == EffectKindEnum.ala ? "\u0001x" : "") + (this.invertColors ? "\u0001i" : "");
    NodeList2<byte[]> byCodePoint = cache[fontKey];
    if (byCodePoint == null)
    {
      byCodePoint = new NodeList2<byte[]>();
      cache[fontKey] = byCodePoint;
    }
    if (byCodePoint[codePoint] == null)
      byCodePoint[codePoint] = this.RenderGlyphImage(font, codePoint, kind);
    return byCodePoint[codePoint];
  }

  /// <summary>
  /// Returns 26 when MathUtil.adyf(size, 26f) holds and 70 otherwise; RenderGlyphs uses the result
  /// as the glyph size.
  /// </summary>
  internal static int GetLineHeight(float size) => !MathUtil.adyf(size, 26f) ? 70 : 26;

  private byte[] RenderGlyphImage(FontRun font, int codePoint, EffectKindEnum kind)
  {
    // Draws the character at the render size, swapping text and background colors when inverted.
    // The baseline sits at the ascent so the glyph's top is at y 0, and the rasterized area is
    // exactly the measured text size.
    int size = kind == EffectKindEnum.ala ? this.GetGlyphSize() * 2 : this.GetGlyphSize();
    FontRun glyphFont = new FontRun((float) size, font.GetStyle(), font.GetFont());
    string text = CharAppender.bnck(codePoint);
    GroupShape4 child = new GroupShape4(null);
    ColorValue textColor = this.invertColors ? ColorValue.azgt : ColorValue.azbo;
    ColorValue backColor = this.invertColors ? ColorValue.azbo : ColorValue.azgt;
    ClusterRun run = new ClusterRun(glyphFont, textColor, backColor, new PointF(0.0f, glyphFont.GetAscent()), text, 0.0f);
    child.bwow((LayoutNode2) run);
    SizeF textSize = glyphFont.MeasureText(text);
    RectangleF layoutArea = new RectangleF(new PointF(0.0f, 0.0f), textSize);
    return clt.aqny((LayoutNode2) child, layoutArea, 96f, this.layoutContext);
  }

  private int GetGlyphSize() => this.glyphSize;

  private void SetGlyphSize(int size) => this.glyphSize = size;

  private StringKeyedDictionary<NodeList2<byte[]>> GetGlyphCache()
  {
    // Every cache getter tests for exactly 26, matching GetLineHeight's two possible results.
    return this.GetGlyphSize() == 26 ? this.smallGlyphCache : this.largeGlyphCache;
  }

  private StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> GetSharpCache()
  {
    return this.GetGlyphSize() == 26 ? this.smallSharpCache : this.largeSharpCache;
  }

  private StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> GetExpandedCache()
  {
    return this.GetGlyphSize() == 26 ? this.smallExpandedCache : this.largeExpandedCache;
  }

  private StringKeyedDictionary<NodeList2<NodeList2<NodeList2<byte[]>>>> GetSoftCache()
  {
    return this.GetGlyphSize() == 26 ? this.smallSoftCache : this.largeSoftCache;
  }
}
