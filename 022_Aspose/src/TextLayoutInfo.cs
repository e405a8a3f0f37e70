/*
 * Holds the measured layout of one text run. Everything is fixed at construction except spacing
 * and origin, which have public setters. Getters combine size, bounds, extra width and baseline
 * offset into widths and a height.
 */
using System;
using Aspose.PSD;

internal sealed class TextLayoutInfo
{
    int[] m_indices;
    Rectangle m_bounds;
    string m_text;
    double m_extraWidth;
    double m_spacing;
    SizeF m_size;
    double m_baselineOffset;
    Point m_origin;
    double m_rotation;
    public TextLayoutInfo(string text, int[] indices, Rectangle bounds, double extraWidth, double spacing, double baselineOffset, SizeF size, double rotation)
    {
        SetText(text);
        SetIndices(indices);
        SetBounds(bounds);
        SetExtraWidth(extraWidth);
        SetSpacing(spacing);
        SetSize(size);
        SetBaselineOffset(baselineOffset);
        SetRotation(rotation);
    }
    public int[] GetIndices()
    {
        return this.m_indices;
    }
    void SetIndices(int[] value)
    {
        this.m_indices = value;
    }
    public Rectangle GetBounds()
    {
        return this.m_bounds;
    }
    void SetBounds(Rectangle value)
    {
        this.m_bounds = value;
    }
    public string GetText()
    {
        return this.m_text;
    }
    void SetText(string value)
    {
        this.m_text = value;
    }
    public int GetRoundedWidth()
    {
        // Takes the larger of size width and bounds width and adds the extra width only when it is
        // positive: 40.4 against 42 plus 3.2 gives 45.2, rounded to 45. Math.Round rounds halves
        // to even, so 44.5 gives 44.
        return (int)Math.Round(Math.Max(GetSize().Width, (float)GetBounds().Width) + (GetExtraWidth() > 0 ? GetExtraWidth() : 0));
    }
    public double GetWidthWithExtra()
    {
        // Unlike GetRoundedWidth, this ignores the bounds and does not round.
        return GetSize().Width + (GetExtraWidth() > 0 ? GetExtraWidth() : 0);
    }
    public double GetExtraWidth()
    {
        return this.m_extraWidth;
    }
    void SetExtraWidth(double value)
    {
        this.m_extraWidth = value;
    }
    public double GetSpacing()
    {
        return this.m_spacing;
    }
    public void SetSpacing(double value)
    {
        this.m_spacing = value;
    }
    public double GetTotalHeight()
    {
        // Three quarters of the size height plus the baseline offset: height 20 with offset 2
        // gives 17.
        return GetSize().Height * 0.75 + GetBaselineOffset();
    }
    public SizeF GetSize()
    {
        return this.m_size;
    }
    void SetSize(SizeF value)
    {
        this.m_size = value;
    }
    public double GetBaselineOffset()
    {
        return this.m_baselineOffset;
    }
    void SetBaselineOffset(double value)
    {
        this.m_baselineOffset = value;
    }
    public Point GetOrigin()
    {
        return this.m_origin;
    }
    /// <summary>
    /// The constructor never sets the origin, so it reads as (0, 0) until this is called.
    /// </summary>
    public void SetOrigin(Point value)
    {
        this.m_origin = value;
    }
    public double GetRotation()
    {
        return this.m_rotation;
    }
    void SetRotation(double value)
    {
        this.m_rotation = value;
    }
}
