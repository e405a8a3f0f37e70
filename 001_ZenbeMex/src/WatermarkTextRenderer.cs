/*
 * Turns a text run into positioned Item2 entries, each added through cqft().elme().dcnp.
 * RenderWatermark calls cqfv and passes the block's first text to DrawText, which builds a font
 * descriptor once and splits the text at a separator into segments. For each segment, DrawSegment
 * measures the text and moves the extent and the current position through cqft().elmi(). EmitText
 * then builds a ShapeNode2 and an Item2 whose clip spans the x range that the extent step covered.
 * Font size, italic and horizontal squeeze are derived from the current TransformMatrix.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed partial class WatermarkTextRenderer : BlockBase
{
    private readonly IFontFactory2 fontFactory;

    private readonly IGlyphProvider glyphProvider;

    private readonly IIntersector intersector;

    private readonly IHitTester hitTester;

    private readonly bool useRawText;

    private float fontSize;

    /// <summary>
    /// Fixed at 1, so MoveBy and SetExtent pass their distances through unchanged.
    /// </summary>
    private readonly float scale = 1f;

    public WatermarkTextRenderer(IFontFactory2 factory, BlockSource source, IGlyphProvider glyphs, IIntersector intersection, IHitTester tester, IStringSet visibility)
        : base(LayoutKind.Watermark, source, 1)
    {
        fontFactory = factory;
        glyphProvider = glyphs;
        intersector = intersection;
        hitTester = tester;
        // When visibility reports not visible, EmitText uses the text as given instead of loading
        // glyphs.
        useRawText = !visibility.Visible();
    }

    internal override void RenderWatermark()
    {
        cqfv();
        DrawText(BlockBase.cqfs(this.cqfs()[0]));
    }

    internal void DrawText(string text)
    {
        TransformMatrix matrix = cqft().elmi().auok();
        // Returns before any drawing when TextGeometryHelper.cyfh accepts the matrix, or when
        // there is no dsvx() text info.
        if (TextGeometryHelper.cyfh(matrix))
        {
            return;
        }

        if (cqft().elmg().dsvx() == null)
        {
            return;
        }

        IFontDescriptor font = CreateFontDescriptor();
        // The text is split only when dsvu() is nonzero; otherwise any separator is drawn inline
        // as part of a single segment.
        if (cqft().elmg().dsvu() != 0f && text.IndexOf(StringTable2.Lookup(-2076895500)) != -1)
        {
            string[] lines = text.Split(new string[1]
            {
                StringTable2.Lookup(-2076895500)
            }, StringSplitOptions.None);
            // For the text a, separator, b, the calls draw a, then the separator, then advance,
            // then draw b; the last piece never advances.
            for (int i = 0; i < lines.Length - 1; i++)
            {
                DrawSegment(lines[i], font, cqft().elmg().dswa());
                DrawSegment(StringTable2.Lookup(-2076895500), font, cqft().elmg().dswa());
                AdvanceLine();
            }

            DrawSegment(lines[lines.Length - 1], font, cqft().elmg().dswa());
        }
        else
        {
            DrawSegment(text, font, cqft().elmg().dswa());
        }
    }

    private IFontDescriptor CreateFontDescriptor()
    {
        // Also stores the size in fontSize as a side effect.
        fontSize = ComputeFontSize();
        FluentResult textInfo = cqft().elmg().dsvx();
        System.Drawing.FontStyle fontStyle = textInfo.bmsf();
        if (IsSkewed())
        {
            fontStyle |= System.Drawing.FontStyle.Italic;
        }

        return fontFactory.CreateFont(textInfo.bmse(), fontSize, fontStyle);
    }

    private bool IsSkewed()
    {
        TransformMatrix matrix = cqft().elmi().auok();
        // Only a matrix whose elgd() is zero and whose elge() is nonzero counts. An elge of 0.2
        // gives about 11.3 degrees and turns on italic; 0.5 gives about 26.6 degrees and does not.
        if (matrix != null && matrix.elgd() == 0f && matrix.elge() != 0f)
        {
            double angle = Math.Atan(matrix.elge()) * 180.0 / Math.PI;
            if (angle > 4.0 && angle < 25.0)
            {
                return true;
            }
        }

        return false;
    }

    private void AdvanceLine()
    {
        // The line step is dsvu() times dsvt() times the matrix's elgc().
        float offset = cqft().elmg().dsvu() * cqft().elmg().dsvt() * cqft().elmi().auok().elgc();
        cqft().elmi().auoj(offset);
    }

    private void DrawSegment(ItemList<char> text, IFontDescriptor font, ColorValue2 color)
    {
        ItemList<char> measured = ApplyMeasureTransform(text);
        System.Drawing.SizeF textSize = font.MeasureString(measured);
        float width = textSize.Width * GetHorizontalScale();
        System.Drawing.SizeF segmentSize = MeasureSegment(text);
        // startX and endX bracket SetExtent, so the clip in EmitText covers exactly the x range
        // that step moved; MoveBy runs only after the text is emitted.
        float startX = GetCurrentX();
        SetExtent(width, segmentSize.Width);
        float endX = GetCurrentX();
        EmitText(measured, font, color, startX, endX, segmentSize.Height);
        MoveBy(width);
    }

    private void MoveBy(float distance)
    {
        float scaled = distance * scale;
        cqft().elmi().auok(scaled);
    }

    private void SetExtent(float width, float extent)
    {
        // A near-zero measured extent falls back to the font width, so an extent of 0 with width
        // 12 sets 12. If both are below float.Epsilon, nothing moves.
        if (extent < float.Epsilon)
        {
            extent = width;
        }

        if (extent >= float.Epsilon)
        {
            float scaled = extent * scale;
            cqft().elmi().auol(scaled);
        }
    }

    private void EmitText(ItemList<char> text, IFontDescriptor font, ColorValue2 color, float startX, float endX, float height)
    {
        if (font.Size() == 0f)
        {
            return;
        }

        // elmk() may be null, in which case LoadGlyphs receives null.
        ItemList<char> glyphs = (useRawText ? text : glyphProvider.LoadGlyphs(cqft().elmk()?.dukz(), text));
        ItemList<char> displayText = ApplyDisplayTransform(glyphs);
        // When displayText.bfbq() is 0, no item is added.
        if (displayText.bfbq() != 0)
        {
            System.Drawing.PointF origin = GetTextOrigin();
            float horizontalScale = GetHorizontalScale();
            System.Drawing.SizeF sizeF = font.MeasureString(displayText);
            float factor = cqft().elmg().dsvv();
            // A replacement font from the intersector forces a new measurement before the width is
            // scaled.
            if (intersector.TryIntersect(font, cqft().elmk(), factor, out var intersected))
            {
                font = intersected;
                sizeF = font.MeasureString(displayText);
            }

            sizeF.Width *= horizontalScale;
            bool isRightToLeft = cqft().elmo() || ScriptDirection.DetectDirection(displayText);
            bool kerningDecreasing = cqft().elmg().dswk() == ParagraphFlow.KerningDecreasing;
            bool isShadow = cqft().elmg().dsvx().bmsk() == CharsetKind.Shadow;
            bool optionFlag = cqft().elml();
            // The shape is raised by the font's internal leading, and the clip top subtracts it
            // again from the shape's ebqc() Y.
            System.Drawing.PointF position = RectangleExtensions.Add(origin, new System.Drawing.PointF(0f, 0f - font.InternalLeading()));
            ShapeNode2 shape = new ShapeNode2(font.FontOptions(), color, ColorValue2.Auto, position, displayText.ToString(), sizeF, 0f, isRightToLeft);
            // Min and Abs keep the clip width positive whether the extent moved left or right.
            System.Drawing.RectangleF clip = new System.Drawing.RectangleF(Math.Min(startX, endX), shape.ebqc().Y - font.InternalLeading(), Math.Abs(endX - startX), Math.Abs(height));
            Item2 item = new Item2(shape, font, clip, cqft().elmp());
            item.beqn(cqft().elmn());
            item.edlp(optionFlag);
            item.edlq(kerningDecreasing);
            item.edlr(isShadow);
            item.edlp(cqft().elmq());
            item.edlp(horizontalScale);
            Item2 entry = item;
            cqft().elme().dcnp(entry);
        }
    }

    private ItemList<char> ApplyDisplayTransform(ItemList<char> text)
    {
        TextTransform transform = cqft().elmg().dsvx().bmsg();
        if (transform != null)
        {
            return transform.aglu(text);
        }

        return text;
    }

    private System.Drawing.SizeF MeasureSegment(ItemList<char> text)
    {
        FluentResult fontInfo = cqft().elmg().dsvx();
        return new System.Drawing.SizeF
        {
            Height = GetLineHeight(fontInfo),
            Width = crkq(text, fontInfo)
        };
    }

    private float GetLineHeight(FluentResult textInfo)
    {
        // The height is bmsj().czyl().cgpk() times dsvv() times the elgf() of auol().
        return textInfo.bmsj().czyl().cgpk() * ScaleBySize(cqft().elmi().auol().elgf());
    }

    private float ScaleBySize(float value)
    {
        return cqft().elmg().dsvv() * value;
    }

    private ItemList<char> ApplyMeasureTransform(ItemList<char> text)
    {
        // Measuring prefers bmsh() and falls back to bmsg(), applying agls. Display uses bmsg()
        // with aglu, so the measured text and the displayed text can differ.
        TextTransform transform = cqft().elmg().dsvx().bmsh();
        if (transform != null)
        {
            return transform.agls(text);
        }

        TextTransform fallbackTransform = cqft().elmg().dsvx().bmsg();
        if (fallbackTransform != null)
        {
            return fallbackTransform.agls(text);
        }

        return text;
    }

    private float ComputeFontSize()
    {
        TransformMatrix matrix = cqft().elmi().auok();
        float scaleX = Math.Abs(matrix.elgc());
        float scaleY = Math.Abs(matrix.elgf());
        // When scaleX is above scaleY the two are averaged; otherwise scaleY is used. Scales 2 and
        // 1 give 1.5, and scales 1 and 2 give 2, before the result is multiplied by dsvv().
        float size = ((scaleX <= scaleY) ? scaleY : ((scaleX + scaleY) / 2f)) * cqft().elmg().dsvv();
        bool isShadow = cqft().elmg().dsvx().bmsk() == CharsetKind.Shadow;
        // Shadow text sized outside 3 to 72 is first replaced by the line height, which can itself
        // fall outside that range.
        if (isShadow && (size < 3f || size > 72f))
        {
            size = GetDefaultFontSize();
        }

        // Clamping applies only when elme().dcnv() is true. Sizes below 3 become 3 and shadow
        // sizes above 72 become 72, while other sizes above 72 stay as they are.
        if (!cqft().elme().dcnv())
        {
            return size;
        }

        if (!(size < 3f) && (!isShadow || !(size > 72f)))
        {
            return size;
        }

        if (isShadow && size > 72f)
        {
            return 72f;
        }

        return 3f;
    }

    private float GetDefaultFontSize()
    {
        return GetLineHeight(cqft().elmg().dsvx());
    }

    private System.Drawing.PointF GetTextOrigin()
    {
        TransformMatrix matrix = cqft().elmi().auok();
        System.Drawing.PointF result = new System.Drawing.PointF(matrix.elgg(), matrix.elgh());
        result.Y += cqft().elmg().dsvq();
        if (cqft().elme().dcnv())
        {
            result = TextGeometryHelper.cyfh(cqft().elme(), result);
        }

        return result;
    }

    private float GetCurrentX()
    {
        return cqft().elmi().auol().elgg();
    }

    private float GetHorizontalScale()
    {
        // The ratio is dsvt() times elgc() over elgf(), clamped to the range 0.25 to 1. dsvt 1,
        // elgc 0.5 and elgf 1 give 0.5; with elgf 4 the ratio would be 0.125, which clamps to
        // 0.25.
        float ratio = Math.Abs(cqft().elmg().dsvt() * (cqft().elmi().auok().elgc() / cqft().elmi().auok().elgf()));
        if (ratio < 0.25f)
        {
            return 0.25f;
        }

        if (ratio > 1f)
        {
            return 1f;
        }

        return ratio;
    }
}
