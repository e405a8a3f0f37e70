/*
 * Holds the layout data of one text label: text, font, color, wrap width, line spacing, alignment
 * and sizing. It also holds offsets, row counts, a dash pattern, a weight and line runs, which
 * other code fills in through the internal setters after construction. The constructor sets the
 * core values once; their setters are private, so of those only the text and index can change
 * later. GetEffectiveFontSize chooses between the stored pixel size and one recomputed from the
 * font size and scale, depending on the layout mode.
 */
using SelneNo;
using SelneNo.Brushes;
using System;
using SelneNo.FileFormats.Cdr.Types;

[TagAttribute]
internal sealed class TextLabel
{
    private string text;
    private int index;
    private Font font;
    private Color color;
    private int wrapWidth;
    private double lineSpacing;
    private StringAlignment alignment;
    private LeadingMode layoutMode;
    private int fontPixelSize;
    private float scale;
    private double baseline;
    private int bufferSize;
    private double offsetX;
    private double offsetY;
    private int maxRows;
    private int rowCount;
    /// <summary>
    /// This field and runs stay null until their setters are called, and the getters return the
    /// stored array and list themselves rather than copies.
    /// </summary>
    private int[] dashPattern;
    private double weight;
    private System.Collections.Generic.List<LineLayout> runs;

    /// <summary>
    /// Arguments are stored under other names: fontId becomes the index, textSize the wrap width,
    /// justifyMode the layout mode, scaleY the scale and scaleX the baseline.
    /// </summary>
    internal TextLabel(string text, int fontId, Font font, Color textColor, int textSize, double lineSpacing, LeadingMode justifyMode, int lineWidth, float scaleY, double scaleX, StringAlignment alignment)
    {
        this.SetText(text);
        this.SetFont(font);
        this.SetColor(textColor);
        this.SetWrapWidth(textSize);
        this.SetLineSpacing(lineSpacing);
        this.SetIndex(fontId);
        this.SetLayoutMode(justifyMode);
        // A non-zero lineWidth is used directly as the pixel size. Zero derives the size from the
        // font instead: font size 12 and scaleY 1.5 give 18, and Math.Round sends halves to even,
        // so 12.5 becomes 12. On that path font must not be null.
        if (lineWidth != 0)
        {
            this.SetFontPixelSize(lineWidth);
        }
        else
        {
            this.SetFontPixelSize((int)System.Math.Round(font.Size * scaleY));
        }

        this.SetScale(scaleY);
        this.SetBaseline(scaleX);
        this.SetAlignment(alignment);
    }

    internal string GetText()
    {
        return this.text;
    }

    internal void SetText(string value)
    {
        this.text = value;
    }

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int value)
    {
        this.index = value;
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

    internal int GetWrapWidth()
    {
        return this.wrapWidth;
    }

    private void SetWrapWidth(int value)
    {
        this.wrapWidth = value;
    }

    internal double GetLineSpacing()
    {
        return this.lineSpacing;
    }

    private void SetLineSpacing(double value)
    {
        this.lineSpacing = value;
    }

    internal StringAlignment GetAlignment()
    {
        return this.alignment;
    }

    private void SetAlignment(StringAlignment value)
    {
        this.alignment = value;
    }

    internal LeadingMode GetLayoutMode()
    {
        return this.layoutMode;
    }

    private void SetLayoutMode(LeadingMode value)
    {
        this.layoutMode = value;
    }

    internal int GetFontPixelSize()
    {
        return this.fontPixelSize;
    }

    private void SetFontPixelSize(int value)
    {
        this.fontPixelSize = value;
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
    /// Uses the current font and scale. Convert.ToInt32 rounds halves to even, so 10 × 1.25 = 12.5
    /// gives 12, which matches the constructor's rounding.
    /// </summary>
    internal int ComputeFontPixelSize()
    {
        float size = this.GetFont().Size;
        int result = Convert.ToInt32(size * this.GetScale());
        return result;
    }

    /// <summary>
    /// Layout mode 0 returns the stored size, including any lineWidth override from the
    /// constructor. Any other mode recomputes the size from the font and scale and ignores that
    /// override.
    /// </summary>
    internal int GetEffectiveFontSize()
    {
        if (this.GetLayoutMode() == 0)
        {
            return this.GetFontPixelSize();
        }
        else
        {
            return this.ComputeFontPixelSize();
        }
    }

    internal double GetBaseline()
    {
        return this.baseline;
    }

    private void SetBaseline(double value)
    {
        this.baseline = value;
    }

    internal int GetBufferSize()
    {
        return this.bufferSize;
    }

    internal void SetBufferSize(int value)
    {
        this.bufferSize = value;
    }

    internal double GetOffsetX()
    {
        return this.offsetX;
    }

    internal void SetOffsetX(double value)
    {
        this.offsetX = value;
    }

    internal double GetOffsetY()
    {
        return this.offsetY;
    }

    internal void SetOffsetY(double value)
    {
        this.offsetY = value;
    }

    internal int GetMaxRows()
    {
        return this.maxRows;
    }

    internal void SetMaxRows(int value)
    {
        this.maxRows = value;
    }

    internal int GetRowCount()
    {
        return this.rowCount;
    }

    internal void SetRowCount(int value)
    {
        this.rowCount = value;
    }

    internal int[] GetDashPattern()
    {
        return this.dashPattern;
    }

    internal void SetDashPattern(int[] value)
    {
        this.dashPattern = value;
    }

    internal double GetWeight()
    {
        return this.weight;
    }

    internal void SetWeight(double value)
    {
        this.weight = value;
    }

    internal System.Collections.Generic.List<LineLayout> GetRuns()
    {
        return this.runs;
    }

    internal void SetRuns(System.Collections.Generic.List<LineLayout> value)
    {
        this.runs = value;
    }
}
