/*
 * Lays out and renders a text caption as a chart element. The private constructor sizes the
 * element from the source bounds and the caption's line count and computes the first line's
 * baseline. It also draws the caption lines once into a LayoutBuilder4, which Render calls with
 * the context after the base drawing. One factory builds from a block node and can store debug
 * strings; the other builds from positioned text with a fixed size-12 font and sets
 * mIsSignatureCaption. WriteContent serializes the label, caption and drawn text, and the style
 * key keeps single-line, multi-line and signature captions apart.
 */
using System;
using System.Drawing;

internal sealed class TextLabelElement : ChartElementBase
{
    private readonly bool mIsSignatureCaption;
    private readonly string mLabel;
    private readonly FontRun mLabelFont;
    private readonly int mSeqIndex;
    private readonly string mCaption;
    private readonly bool mTwoLines;
    private readonly float mLineHeight;
    private readonly float mCaptionBaseLine;
    private readonly LayoutBuilder4 mCaptionTextDisplay;
    private readonly float mCaptionSpacing;

    private TextLabelElement(ChartCanvas doc, ShapeFrameBase model, bool capitalized, string captionPrefix, FontRun label, string caption, float lineHeight, float captionSpacing, int seqIndex)
        : base(doc, model)
    {
        this.mIsSignatureCaption = capitalized;
        this.mLabel = captionPrefix;
        this.mLabelFont = label;
        this.mCaption = caption;
        this.mLineHeight = lineHeight;
        this.mCaptionSpacing = captionSpacing;
        this.mSeqIndex = seqIndex;
        // Both CR and LF split the caption, so a CR LF pair gives three pieces with an empty
        // middle one. Any break marks the caption as two-line.
        this.mTwoLines = mCaption.Split(LineSeparators).Length > 1;

        // mCaption and mLineHeight must be set before GetLayoutRect, and mCaptionBaseLine before
        // CreateCaptionTextDisplay, because DrawCaption starts from it.
        RectangleF rect = this.GetLayoutRect(model.GetBounds());
        this.eipo(doc.GetRenderer().burz(rect));
        mCaptionBaseLine = GetCaptionBaseLine();
        mCaptionTextDisplay = CreateCaptionTextDisplay();
    }

    private static readonly char[] LineSeparators = new char[] { '\n', '\r' };

    public static TextLabelElement CreateFromBlock(ChartCanvas doc, BlockNodeSource model)
    {
        // model.bdhu() supplies both the label and the caption text.
        TextLabelElement item = new TextLabelElement(doc, model, false, model.bdhu(), model.bdhr(), model.bdhu(), model.bdhs(), model.bdht(), model.bdhv());
        if (doc.dibz().errj().clpe())
            StoreDebugInfo(item, model.bdhw());
        return item;
    }

    private static void StoreDebugInfo(TextLabelElement item, AbstractBase2 source)
    {
        SourceText text = source as SourceText;
        if (text != null && StringHelper.dwlf(text.GetValue()))
        {
            ResourceInfo info = ShapeNameResolver.cyli(text.GetValue());
            // Primary and embedded resources each write their own pair of formatted strings
            // through eipo and eipp; other resources write nothing.
            if (info.GetIsPrimary())
            {
                item.eipo(StringFormatter.azvy(StringTable.cgza(1247087169), new string[] { StringFormatter.azvy(info.GetName()) }));
                item.eipp(StringFormatter.azvy(StringTable.cgza(1247087147), new string[] { StringFormatter.azvy(info.GetName()) }));
            }
            else if (info.GetIsEmbedded())
            {
                item.eipo(StringFormatter.azvy(StringTable.cgza(1247087122), new string[] { StringFormatter.azvy(info.GetName()) }));
                item.eipp(StringFormatter.azvy(StringTable.cgza(1247087108), new string[] { StringFormatter.azvy(info.GetName()) }));
            }
        }
        // Runs independently of the SourceText branch. An enabled option writes only width and
        // height; otherwise depth, a fixed 0, the label and the flag are added.
        OfficeMathNode math = source as OfficeMathNode;
        if (math != null && StringHelper.dwlf(math.dlhi()))
        {
            RenderOptions3 options = MathInfoResolver.bmrf(math.dlhi());
            if (options.GetEnabled())
            {
                item.eipo(StringFormatter.azvy(StringTable.cgza(1247087075), new string[] { StringFormatter.azvy(options.GetWidth()), StringFormatter.azvy(options.GetHeight()) }));
                item.eipp(StringFormatter.azvy(StringTable.cgza(1247087060), new string[] { StringFormatter.azvy(options.GetWidth()), StringFormatter.azvy(options.GetHeight()) }));
                return;
            }
            item.eipo(StringFormatter.azvy(StringTable.cgza(1247087026), new string[] { StringFormatter.azvy(options.GetWidth()), StringFormatter.azvy(options.GetHeight()), StringFormatter.azvy(options.GetDepth()), StringFormatter.azvy(0), StringFormatter.azvy(options.GetLabel()), StringFormatter.azvy(options.IsFlagged()) }));
            item.eipp(StringFormatter.azvy(StringTable.cgza(1247087012), new string[] { StringFormatter.azvy(options.GetWidth()), StringFormatter.azvy(options.GetHeight()), StringFormatter.azvy(options.GetDepth()), StringFormatter.azvy(0), StringFormatter.azvy(options.GetLabel()), StringFormatter.azvy(options.IsFlagged()) }));
        }
    }

    public static TextLabelElement CreateFromTextLayout(ChartCanvas doc, PositionedText model)
    {
        FontRun label = doc.dibz().errj().clow().aksl(StringTable.cgza(1247023730), 12f, FontStyle.Regular);
        float size = label.GetSize();
        // The font size doubles as the line height, and size minus descent becomes the caption
        // spacing that GetCaptionBaseLine subtracts.
        float ascent = size - label.GetDescent();
        return new TextLabelElement(doc, model, true, model.GetText(), label, model.GetFontName(), size, ascent, model.GetFlags());
    }

    private RectangleF GetLayoutRect(RectangleF bounds)
    {
        // Bounds grow by 1.75 on every side, and the height covers at least one line height per
        // piece. Bounds of 100 by 10 with line height 12 and a two-piece caption give a width of
        // 103.5 and a height of max(24, 10) + 3.5 = 27.5.
        int lineCount = mCaption.Split(LineSeparators).Length;
        float height = bounds.Height;
        float width = bounds.Width;
        float textHeight = mLineHeight * lineCount;
        float finalWidth = width + 3.5f;
        float finalHeight = Math.Max(textHeight, height) + 3.5f;
        return new RectangleF(bounds.X - 1.75f, bounds.Y - 1.75f, finalWidth, finalHeight);
    }

    private float GetCaptionBaseLine()
    {
        // Height 27.5 with spacing 9 gives 27.5 - 9 - 1.75 = 16.75; the 1.75 matches the margin
        // added in GetLayoutRect.
        return eipt().Height - mCaptionSpacing - 1.75f;
    }

    protected override LayoutKind2 GetElementKind()
    {
        return LayoutKind2.DrawingText;
    }

    protected override int ComputeStyleKey()
    {
        // Shift binds tighter than OR, so a two-line signature caption adds 1 << 12 = 4096 and 1
        // << 25 = 33554432 to the base key's bits.
        return TextDisplayFlag() << 12 | (mIsSignatureCaption ? 1 : 0) << 25 | base.ComputeStyleKey();
    }

    protected override void WriteContent(ElementWriter2 s)
    {
        // A zero sequence index is not written.
        if (mSeqIndex != 0)
        {
            s.ayfz(StringTable.cgza(1247086979), mSeqIndex);
        }
        if (mIsSignatureCaption)
        {
            // Signature captions write the label and a fixed pair only for a non-empty label;
            // other captions always write the style and add the label when it is non-empty.
            if (mLabel != string.Empty)
            {
                s.ayfx(StringTable.cgza(1247086973), mLabel);
                s.ayfx(StringTable.cgza(1247086955), StringTable.cgza(1247086945));
            }
        }
        else
        {
            s.ayfw(StringTable.cgza(1247087179), GetLabelStyle());
            if (mLabel != string.Empty)
            {
                s.ayfx(StringTable.cgza(1247087270), mLabel);
            }
        }
        s.ayfx(StringTable.cgza(1247094101), mCaption);
        s.ayfz(StringTable.cgza(1247087239));
        s.ayfw();
        s.ayfz(StringTable.cgza(1247087229), (ElementBase3)mCaptionTextDisplay);
        s.ayfx();
    }

    private string GetLabelStyle()
    {
        string font = this.eipo(mLabelFont, eipv());
        string offset = string.Empty;
        // Only single-line captions get a vertical offset, the distance from the baseline to the
        // font's vertical centre within the element.
        if (!mTwoLines)
        {
            float shift = mCaptionBaseLine - GetVerticalCenter();
            offset = string.Format(StringTable.cgza(1247086922), DimensionFormatter.ayfh(shift));
        }
        return string.Format(StringTable.cgza(1247086899), font, offset);
    }

    private float GetVerticalCenter()
    {
        // Integer font-unit arithmetic: half of clba(), rounded down, minus clcp().akrp(). clap
        // converts that at the font size before it is subtracted from half the element height.
        int center = mLabelFont.GetFont().clba() / 2 - mLabelFont.GetFont().clcp().akrp();
        float centerOffset = mLabelFont.GetFont().clap((float)center, mLabelFont.GetSize());
        return eipt().Height / 2f - centerOffset;
    }

    protected override void Render(RenderContext3 context)
    {
        base.Render(context);
        // The caption display is drawn after the base rendering.
        mCaptionTextDisplay.dibz(context);
    }

    private LayoutBuilder4 CreateCaptionTextDisplay()
    {
        LayoutBuilder4 t = new LayoutBuilder4(dibz());
        // The builder covers the whole element from its origin; the caption is drawn into it once
        // here, not on every Render.
        t.bdnv(new RectangleF(0.0f, 0.0f, eipt().Width, eipt().Height));
        this.DrawCaption(t.csal());
        return t;
    }

    private int TextDisplayFlag()
    {
        return mTwoLines ? 1 : 0;
    }

    private void DrawCaption(DrawingSurface s)
    {
        float offset = mCaptionBaseLine;
        ChartElementBase.eipo(s);
        ChartElementBase.eipo(s, eipv(), false);
        GlyphMapper2 mapper = this.eipo(s, mLabelFont);
        ChartElementBase.eipo(s, offset);
        string[] stringDelim = mCaption.Split(LineSeparators);
        // offset tracks each piece's baseline and falls by one line height per piece, drawn or
        // not. With baseline 16.75 and line height 12, pieces 0 and 1 sit at 16.75 and 4.75, and
        // the loop stops at piece 2 at -7.25.
        for (int i = 0; i < stringDelim.Length; i++)
        {
            if (offset < 0f)
                break;
            // Blank pieces are not drawn. Piece 0 moves by 0, and later drawn pieces move by
            // -mLineHeight.
            if (StringHelper.dwlf(stringDelim[i]))
            {
                ChartElementBase.eipo(s, 0f, (i == 0) ? 0f : -mLineHeight);
                ChartElementBase.eipo(s, stringDelim[i], mapper, mLabelFont.GetSize());
            }
            offset -= mLineHeight;
        }
        ChartElementBase.eipp(s);
    }
}
