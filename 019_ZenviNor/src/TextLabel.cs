/*
 * Holds a piece of text together with its font, color, rotation, spacing, wrap and layout values.
 * The constructor sets style, color, rotation, line spacing, wrap mode, column width, scale,
 * margin and layout through setters that are private, so only construction assigns them. Text,
 * layer index and the later layout values (tab stop, baseline, ascent, max lines, depth, breaks,
 * padding, runs) have internal setters, and the later ones keep their default values until set.
 * GetEffectiveWidth chooses between the font size scaled at call time and the column width fixed
 * during construction.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class TextLabel
{
    private string text;
    private int layerIndex;
    private FontSpec style;
    private ZenviNor.Color color;
    private int rotation;
    private double lineSpacing;
    private AlignmentKind4 layout;
    private ColorProfile2 wrapMode;
    private int columnWidth;
    private float scale;
    private double margin;
    private int tabStop;
    private double baseline;
    private double ascent;
    private int maxLines;
    private int depth;
    private int[] breaks;
    private double padding;
    /// <summary>
    /// Null until SetRuns is called.
    /// </summary>
    private global::System.Collections.Generic.List<TextLayout6> runs;

    internal TextLabel(string text, int layerIndex, FontSpec style, ZenviNor.Color color, int rotation, double lineSpacing, ColorProfile2 wrapMode, int columnWidth, float scale, double margin, AlignmentKind4 layout)
    {
        this.SetText(text);
        this.SetStyle(style);
        this.SetColor(color);
        this.SetRotation(rotation);
        this.SetLineSpacing(lineSpacing);
        this.SetLayerIndex(layerIndex);
        this.SetWrapMode(wrapMode);
        // A columnWidth of 0 means the width is derived from the font size times the scale
        // parameter. For example, size 12 and scale 1.5 give 18. Math.Round rounds halves to even,
        // so size 5 and scale 0.5 give 2.5, which becomes 2.
        if (columnWidth != 0)
        {
            this.SetColumnWidth(columnWidth);
        }
        else
        {
            this.SetColumnWidth((int)global::System.Math.Round((double)(style.GetSize() * scale)));
        }
        // Scale is stored after the column width has been computed, so the derivation above uses
        // the parameter rather than this field.
        this.SetScale(scale);
        this.SetMargin(margin);
        this.SetLayout(layout);
    }

    internal string GetText()
    {
        return this.text;
    }

    internal void SetText(string value)
    {
        this.text = value;
    }

    internal int GetLayerIndex()
    {
        return this.layerIndex;
    }

    internal void SetLayerIndex(int value)
    {
        this.layerIndex = value;
    }

    internal FontSpec GetStyle()
    {
        return this.style;
    }

    private void SetStyle(FontSpec value)
    {
        this.style = value;
    }

    internal ZenviNor.Color GetColor()
    {
        return this.color;
    }

    private void SetColor(ZenviNor.Color value)
    {
        this.color = value;
    }

    internal int GetRotation()
    {
        return this.rotation;
    }

    private void SetRotation(int value)
    {
        this.rotation = value;
    }

    internal double GetLineSpacing()
    {
        return this.lineSpacing;
    }

    private void SetLineSpacing(double value)
    {
        this.lineSpacing = value;
    }

    internal AlignmentKind4 GetLayout()
    {
        return this.layout;
    }

    private void SetLayout(AlignmentKind4 value)
    {
        this.layout = value;
    }

    internal ColorProfile2 GetWrapMode()
    {
        return this.wrapMode;
    }

    private void SetWrapMode(ColorProfile2 value)
    {
        this.wrapMode = value;
    }

    internal int GetColumnWidth()
    {
        return this.columnWidth;
    }

    private void SetColumnWidth(int value)
    {
        this.columnWidth = value;
    }

    internal float GetScale()
    {
        return this.scale;
    }

    private void SetScale(float value)
    {
        this.scale = value;
    }

    internal int ComputeScaledWidth()
    {
        // Recomputed on each call from the current style and scale. Convert.ToInt32 also rounds
        // halves to even, so size 10 and scale 1.25 give 12.5, which becomes 12.
        return global::System.Convert.ToInt32(this.GetStyle().GetSize() * this.GetScale());
    }

    internal int GetEffectiveWidth()
    {
        // The default wrap mode uses the scaled font size. Any other wrap mode uses the stored
        // column width, which is itself the derived value when the constructor received 0.
        if (this.GetWrapMode() == default(ColorProfile2))
        {
            return this.ComputeScaledWidth();
        }

        return this.GetColumnWidth();
    }

    internal double GetMargin()
    {
        return this.margin;
    }

    private void SetMargin(double value)
    {
        this.margin = value;
    }

    internal int GetTabStop()
    {
        return this.tabStop;
    }

    internal void SetTabStop(int value)
    {
        this.tabStop = value;
    }

    internal double GetBaseline()
    {
        return this.baseline;
    }

    internal void SetBaseline(double value)
    {
        this.baseline = value;
    }

    internal double GetAscent()
    {
        return this.ascent;
    }

    internal void SetAscent(double value)
    {
        this.ascent = value;
    }

    internal int GetMaxLines()
    {
        return this.maxLines;
    }

    internal void SetMaxLines(int value)
    {
        this.maxLines = value;
    }

    internal int GetDepth()
    {
        return this.depth;
    }

    internal void SetDepth(int value)
    {
        this.depth = value;
    }

    internal int[] GetBreaks()
    {
        // Returns the same array that was stored, so changes made through either reference are
        // seen by both.
        return this.breaks;
    }

    internal void SetBreaks(int[] value)
    {
        this.breaks = value;
    }

    internal double GetPadding()
    {
        return this.padding;
    }

    internal void SetPadding(double value)
    {
        this.padding = value;
    }

    internal global::System.Collections.Generic.List<TextLayout6> GetRuns()
    {
        return this.runs;
    }

    internal void SetRuns(global::System.Collections.Generic.List<TextLayout6> value)
    {
        // Stores the caller's list itself, so later changes the caller makes to that list appear
        // through GetRuns.
        this.runs = value;
    }
}
