/*
 * Holds the settings for rendering one text string. The text, font, color, flags, angle,
 * alignment, trimming, scale and offset are set only by the constructors, through private setters.
 * Layout fields such as tab stops, margins, spacing, padding, tab array, baseline and runs have
 * internal setters so they can be filled in later. The copying constructor reuses every
 * construction value of a source except its text and maximum length. GetEffectiveSize picks either
 * the stored fixed size or a size recomputed from the font, depending on trimming.
 */
using SelneNo;
using System;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class TextRenderParams
{
    private string text;

    private int maxLength;

    private Font font;

    private Color color;

    private int flags;

    private double angle;

    private StringAlignment alignment;

    private ClipState trimming;

    /// <summary>
    /// Either the value passed in or, when that is zero, the font size times scale rounded at
    /// construction.
    /// </summary>
    private int fixedSize;

    private float scale;

    private double offsetX;

    private int tabStops;

    private double leftMargin;

    private double rightMargin;

    private int spacing;

    private int padding;

    private int[] tabArray;

    private double baseline;

    private List<TextRunMetrics> runs;

    internal TextRenderParams(string text, int maxLength, Font font, Color color, int flags, double angle, ClipState trimming, int fixedSize, float scale, double offsetX, StringAlignment alignment)
    {
        this.SetText(text);
        this.SetFont(font);
        this.SetColor(color);
        this.SetFlags(flags);
        this.SetAngle(angle);
        this.SetMaxLength(maxLength);
        this.SetTrimming(trimming);
        // Zero means derive the size: a 12-point font at scale 1.5 gives 18. Math.Round rounds
        // ties to even, so 10 at 1.25 gives 12.5 and then 12. The font must be non-null on this
        // path.
        if (fixedSize != 0)
        {
            this.SetFixedSize(fixedSize);
        }
        else
        {
            this.SetFixedSize((int)Math.Round((double)(font.Size * scale)));
        }
        this.SetScale(scale);
        this.SetOffsetX(offsetX);
        this.SetAlignment(alignment);
    }

    /// <summary>
    /// The source's stored fixed size is passed on, so a nonzero value is kept as it is, and a zero
    /// value is derived again from the font and scale.
    /// </summary>
    internal TextRenderParams(TextRenderParams source, int maxLength, string text) : this(text, maxLength, source.GetFont(), source.GetColor(), source.GetFlags(), source.GetAngle(), source.GetTrimming(), source.GetFixedSize(), source.GetScale(), source.GetOffsetX(), source.GetAlignment())
    {
    }

    internal string GetText()
    {
        return this.text;
    }

    internal void SetText(string value)
    {
        this.text = value;
    }

    internal int GetMaxLength()
    {
        return this.maxLength;
    }

    internal void SetMaxLength(int value)
    {
        this.maxLength = value;
    }

    internal Font GetFont()
    {
        return this.font;
    }

    private void SetFont(Font value)
    {
        this.font = value;
    }

    internal Color GetColor()
    {
        return this.color;
    }

    private void SetColor(Color value)
    {
        this.color = value;
    }

    internal int GetFlags()
    {
        return this.flags;
    }

    private void SetFlags(int value)
    {
        this.flags = value;
    }

    internal double GetAngle()
    {
        return this.angle;
    }

    private void SetAngle(double value)
    {
        this.angle = value;
    }

    internal StringAlignment GetAlignment()
    {
        return this.alignment;
    }

    private void SetAlignment(StringAlignment value)
    {
        this.alignment = value;
    }

    internal ClipState GetTrimming()
    {
        return this.trimming;
    }

    private void SetTrimming(ClipState value)
    {
        this.trimming = value;
    }

    internal int GetFixedSize()
    {
        return this.fixedSize;
    }

    private void SetFixedSize(int value)
    {
        this.fixedSize = value;
    }

    internal float GetScale()
    {
        return this.scale;
    }

    private void SetScale(float value)
    {
        this.scale = value;
    }

    /// <summary>
    /// Recomputes the size on each call. Convert.ToInt32 rounds ties to even: 10 at scale 1.25
    /// gives 12.
    /// </summary>
    internal int ComputeFontSize()
    {
        return Convert.ToInt32(this.GetFont().Size * this.GetScale());
    }

    /// <summary>
    /// With any trimming other than None, the stored fixed size is used. Otherwise the size comes
    /// from the font, so a fixed size passed in has no effect here.
    /// </summary>
    internal int GetEffectiveSize()
    {
        if (this.GetTrimming() != ClipState.None)
        {
            return this.GetFixedSize();
        }
        return this.ComputeFontSize();
    }

    internal double GetOffsetX()
    {
        return this.offsetX;
    }

    private void SetOffsetX(double value)
    {
        this.offsetX = value;
    }

    internal int GetTabStops()
    {
        return this.tabStops;
    }

    internal void SetTabStops(int value)
    {
        this.tabStops = value;
    }

    internal double GetLeftMargin()
    {
        return this.leftMargin;
    }

    internal void SetLeftMargin(double value)
    {
        this.leftMargin = value;
    }

    internal double GetRightMargin()
    {
        return this.rightMargin;
    }

    internal void SetRightMargin(double value)
    {
        this.rightMargin = value;
    }

    internal int GetSpacing()
    {
        return this.spacing;
    }

    internal void SetSpacing(int value)
    {
        this.spacing = value;
    }

    internal int GetPadding()
    {
        return this.padding;
    }

    internal void SetPadding(int value)
    {
        this.padding = value;
    }

    internal int[] GetTabArray()
    {
        return this.tabArray;
    }

    internal void SetTabArray(int[] value)
    {
        this.tabArray = value;
    }

    internal double GetBaseline()
    {
        return this.baseline;
    }

    internal void SetBaseline(double value)
    {
        this.baseline = value;
    }

    internal List<TextRunMetrics> GetRuns()
    {
        return this.runs;
    }

    internal void SetRuns(List<TextRunMetrics> value)
    {
        this.runs = value;
    }
}
