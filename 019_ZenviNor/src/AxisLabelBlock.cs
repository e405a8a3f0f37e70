using System.Collections.Generic;

/// <summary>
/// Text block class.
/// </summary>
[System.Serializable]
internal sealed class AxisLabelBlock : ShapeElement
{
    private int alignment;
    private List<string> labels;
    /// <summary>
    /// One default font is built when the class is first used and shared by every block until
    /// SetFont replaces it.
    /// </summary>
    private static readonly TextFont2 DefaultFont = FontRegistry2.GetInstance().CreateFont(ResourceStrings2.GetString(-923522113), 12f, FontStyle3.Regular);
    private TextFont2 font = DefaultFont;
    private FloatPoint size = FloatPoint.ancv;

    /// <summary>
    /// Initializes a new instance of the <see cref="AxisLabelBlock"/> class.
    /// </summary>
    /// <param name="p">Position of text.</param>
    /// <param name="text">Text content.</param>
    /// <param name="lines">Content lines.</param>
    /// <param name="textHorizontalAlignment">Text horizontal alignment.</param>
    public AxisLabelBlock(Vector3D2 p, string text, List<string> lines, int textHorizontalAlignment)
        : base(new Vector3D2(p.GetX() - 1.75, p.GetY()), text)
    {
        labels = lines;
        alignment = textHorizontalAlignment;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AxisLabelBlock"/> class.
    /// </summary>
    public AxisLabelBlock()
    {
    }

    /// <summary>
    /// Passes this block to the visitor when enabled.
    /// </summary>
    /// <param name="g">The visitor.</param>
    internal override void Visit(VisualNode g)
    {
        // Disabled blocks are not passed to the visitor.
        if (IsEnabled())
        {
            g.VisitAbll(this);
        }
    }

    /// <summary>
    /// Gets the font.
    /// </summary>
    /// <returns></returns>
    public TextFont2 GetFont()
    {
        return font;
    }

    /// <summary>
    /// Sets the font.
    /// </summary>
    /// <param name="font">The font.</param>
    public void SetFont(TextFont2 font)
    {
        this.font = font;
    }

    /// <summary>
    /// Gets the lines.
    /// </summary>
    public List<string> GetLabels()
    {
        return labels;
    }

    /// <summary>
    /// Sets the lines.
    /// </summary>
    /// <param name="lines">The lines.</param>
    public void SetLabels(List<string> lines)
    {
        this.labels = lines;
    }

    /// <summary>
    /// Gets the text horizontal alignment.
    /// </summary>
    /// <returns></returns>
    public int GetCount()
    {
        return this.alignment;
    }

    /// <summary>
    /// Sets the text horizontal alignment.
    /// </summary>
    /// <param name="textHorizontalAlignment">The text horizontal alignment.</param>
    public void SetCount(int textHorizontalAlignment)
    {
        alignment = textHorizontalAlignment;
    }

    /// <summary>
    /// Gets the bound box.
    /// </summary>
    /// <value>
    /// Region of element bound box refered to element origin.
    /// </value>
    public override FloatRect BuildShape()
    {
        // A non-zero precomputed size is used as it is and skips measuring the labels.
        if (!size.IsZero())
        {
            return new FloatRect(GetBounds().ToPointF(), size);
        }

        // The font size is the smallest width and height, so a block with no labels still gets a
        // box. labels must not be null here.
        float width = font.GetSize();
        float height = font.GetSize();
        for (int i = 0; i < labels.Count; i++)
        {
            string text = labels[i];
            FloatPoint measured = font.MeasureSize(text);
            if (measured.GetX() > width)
            {
                width = measured.GetX();
            }

            if (measured.GetY() > height)
            {
                height = measured.GetY();
            }
        }

        // 3.5 is added to the widest label. Example: font size 12 and a widest label 40 wide give
        // a 43.5 by 12 box when no label is taller than 12.
        return new FloatRect(GetBounds().ToPointF(), new FloatPoint(width + 3.5f, height));
    }

    /// <summary>
    /// Gets the precomputed size of text.
    /// </summary>
    /// <returns></returns>
    public FloatPoint GetSize()
    {
        return size;
    }

    /// <summary>
    /// Sets the precomputed size of text.
    /// </summary>
    /// <param name="precomputedTextSize">Sets the precomputed size of text.</param>
    public void SetSize(FloatPoint precomputedTextSize)
    {
        this.size = precomputedTextSize;
    }
}
