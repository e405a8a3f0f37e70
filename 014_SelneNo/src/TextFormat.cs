/*
 * Mutable set of paragraph and character formatting values. It offers a copy constructor, a
 * conversion of four font flags into a FontStyle, and value-based equality operators. Setters
 * store any value unchecked, including negative margins or spacings.
 */
using SelneNo;
using SelneNo.Shapes;

[TagAttribute]
internal sealed class TextFormat
{
    private int indent;
    private double lineSpacing;
    private bool wordWrap;
    private double leftMargin;
    private double rightMargin;
    private int tabStop;
    private bool autoSize;
    private int padding;
    private int baseline;
    private bool bold;
    private bool italic;
    private bool underline;
    private bool strikeout;
    private int rotation;
    private SelneNo.Color fillColor;
    private bool hasShadow;
    private bool outlined;
    private bool highlighted;
    private bool capped;
    private bool blinking;

    /// <summary>
    /// New formats start with word wrap, auto size and shadow on. Every other flag is false, every
    /// number 0, and fillColor has its default value.
    /// </summary>
    internal TextFormat()
    {
        SetWordWrap(true);
        SetAutoSize(true);
        SetHasShadow(true);
    }

    /// <summary>
    /// Copies each of the twenty fields through its setter, with fillColor assigned as is. other
    /// must not be null, since its getters are called at once.
    /// </summary>
    internal TextFormat(TextFormat other)
    {
        SetWordWrap(other.GetWordWrap());
        SetCapped(other.GetCapped());
        SetAutoSize(other.GetAutoSize());
        SetBold(other.GetBold());
        SetItalic(other.GetItalic());
        SetBlinking(other.GetBlinking());
        SetHasShadow(other.GetHasShadow());
        SetStrikeout(other.GetStrikeout());
        SetOutlined(other.GetOutlined());
        SetHighlighted(other.GetHighlighted());
        SetUnderline(other.GetUnderline());
        SetRightMargin(other.GetRightMargin());
        SetFillColor(other.GetFillColor());
        SetRotation(other.GetRotation());
        SetIndent(other.GetIndent());
        SetBaseline(other.GetBaseline());
        SetLineSpacing(other.GetLineSpacing());
        SetPadding(other.GetPadding());
        SetLeftMargin(other.GetLeftMargin());
        SetTabStop(other.GetTabStop());
    }

    public int GetIndent()
    {
        return indent;
    }

    public void SetIndent(int value)
    {
        indent = value;
    }

    public double GetLineSpacing()
    {
        return lineSpacing;
    }

    public void SetLineSpacing(double value)
    {
        lineSpacing = value;
    }

    public bool GetWordWrap()
    {
        return wordWrap;
    }

    public void SetWordWrap(bool value)
    {
        wordWrap = value;
    }

    public double GetLeftMargin()
    {
        return leftMargin;
    }

    public void SetLeftMargin(double value)
    {
        leftMargin = value;
    }

    public double GetRightMargin()
    {
        return rightMargin;
    }

    public void SetRightMargin(double value)
    {
        rightMargin = value;
    }

    public int GetTabStop()
    {
        return tabStop;
    }

    public void SetTabStop(int value)
    {
        tabStop = value;
    }

    public bool GetAutoSize()
    {
        return autoSize;
    }

    public void SetAutoSize(bool value)
    {
        autoSize = value;
    }

    public int GetPadding()
    {
        return padding;
    }

    public void SetPadding(int value)
    {
        padding = value;
    }

    public int GetBaseline()
    {
        return baseline;
    }

    public void SetBaseline(int value)
    {
        baseline = value;
    }

    public bool GetBold()
    {
        return bold;
    }

    public void SetBold(bool value)
    {
        bold = value;
    }

    public bool GetItalic()
    {
        return italic;
    }

    public void SetItalic(bool value)
    {
        italic = value;
    }

    public bool GetUnderline()
    {
        return underline;
    }

    public void SetUnderline(bool value)
    {
        underline = value;
    }

    public bool GetStrikeout()
    {
        return strikeout;
    }

    public void SetStrikeout(bool value)
    {
        strikeout = value;
    }

    public int GetRotation()
    {
        return rotation;
    }

    public void SetRotation(int value)
    {
        rotation = value;
    }

    public SelneNo.Color GetFillColor()
    {
        return fillColor;
    }

    public void SetFillColor(SelneNo.Color value)
    {
        fillColor = value;
    }

    public bool GetHasShadow()
    {
        return hasShadow;
    }

    public void SetHasShadow(bool value)
    {
        hasShadow = value;
    }

    public bool GetOutlined()
    {
        return outlined;
    }

    public void SetOutlined(bool value)
    {
        outlined = value;
    }

    public bool GetHighlighted()
    {
        return highlighted;
    }

    public void SetHighlighted(bool value)
    {
        highlighted = value;
    }

    public bool GetCapped()
    {
        return capped;
    }

    public void SetCapped(bool value)
    {
        capped = value;
    }

    /// <summary>
    /// Starts from Regular and ORs in Bold, Italic, Underline and Strikeout for the matching flags;
    /// for example, bold plus underline gives Bold | Underline. Shadow, outline, highlight, caps
    /// and blinking do not affect the result.
    /// </summary>
    public SelneNo.FontStyle BuildFontStyle()
    {
        SelneNo.FontStyle style = SelneNo.FontStyle.Regular;
        if (GetBold())
        {
            style |= SelneNo.FontStyle.Bold;
        }

        if (GetItalic())
        {
            style |= SelneNo.FontStyle.Italic;
        }

        if (GetUnderline())
        {
            style |= SelneNo.FontStyle.Underline;
        }

        if (GetStrikeout())
        {
            style |= SelneNo.FontStyle.Strikeout;
        }

        return style;
    }

    public bool GetBlinking()
    {
        return blinking;
    }

    public void SetBlinking(bool value)
    {
        blinking = value;
    }

    public static bool operator ==(TextFormat left, TextFormat right)
    {
        // The casts to object compare references, so this check does not call the operator again.
        // The same instance, or two nulls, counts as equal.
        if ((object)left == (object)right)
        {
            return true;
        }

        // Exactly one null side means unequal.
        if ((object)left == null || (object)right == null)
        {
            return false;
        }

        // Seventeen fields are compared. Rotation, baseline and blinking are left out, so formats
        // that differ only in those are equal. Doubles use ==, so a NaN margin or spacing makes
        // two separate instances unequal even if one is a copy of the other.
        return left.GetAutoSize() == right.GetAutoSize() && left.GetWordWrap() == right.GetWordWrap() && left.GetBold() == right.GetBold() && left.GetItalic() == right.GetItalic() && left.GetHasShadow() == right.GetHasShadow() && left.GetStrikeout() == right.GetStrikeout() && left.GetUnderline() == right.GetUnderline() && left.GetRightMargin() == right.GetRightMargin() && left.GetFillColor() == right.GetFillColor() && left.GetIndent() == right.GetIndent() && left.GetLineSpacing() == right.GetLineSpacing() && left.GetPadding() == right.GetPadding() && left.GetTabStop() == right.GetTabStop() && left.GetLeftMargin() == right.GetLeftMargin() && left.GetOutlined() == right.GetOutlined() && left.GetHighlighted() == right.GetHighlighted() && left.GetCapped() == right.GetCapped();
    }

    public static bool operator !=(TextFormat left, TextFormat right)
    {
        // Defined through ==, so the two operators always agree.
        return !(left == right);
    }
}
