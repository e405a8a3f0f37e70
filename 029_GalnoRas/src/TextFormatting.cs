/*
 * A mutable bundle of six formatting values. The field defaults are overwritten by the only
 * constructor, which assigns every field. Duplicate copies the field values into a new object.
 * Equality compares all six fields, the label case-sensitively, and the hash combines the same six
 * fields so equal objects hash equally. Because the object is mutable, changing a field after
 * using it as a dictionary key changes its hash.
 */
using System;

internal sealed class TextFormatting : IEquatable<TextFormatting>, ICloneable
{
    private PackedColor color = (PackedColor)RgbColor.NamedColors.BasicColors.Black;
    private FontWeightStyle display = FontWeightStyle.div;
    private AlgorithmKind position = AlgorithmKind.Default;
    private SideFlags2 fontStyle = SideFlags2.Empty;
    private LengthValue2 weight = LengthValue2.Keyword0;
    private string label;

    internal TextFormatting(PackedColor textColor, FontWeightStyle displayStyle, AlgorithmKind positionKind, SideFlags2 fontStyleFlags, LengthValue2 weightValue, string labelText)
    {
        color = textColor;
        display = displayStyle;
        position = positionKind;
        fontStyle = fontStyleFlags;
        weight = weightValue;
        label = labelText;
    }

    public PackedColor GetColor()
    {
        return color;
    }

    public void SetColor(PackedColor value)
    {
        color = value;
    }

    public FontWeightStyle GetDisplay()
    {
        return display;
    }

    public void SetDisplay(FontWeightStyle value)
    {
        display = value;
    }

    public AlgorithmKind GetPosition()
    {
        return position;
    }

    public void SetPosition(AlgorithmKind value)
    {
        position = value;
    }

    public SideFlags2 GetFontStyle()
    {
        return fontStyle;
    }

    public void SetFontStyle(SideFlags2 value)
    {
        fontStyle = value;
    }

    public LengthValue2 GetWeight()
    {
        return weight;
    }

    public void SetWeight(LengthValue2 value)
    {
        weight = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public TextFormatting Duplicate()
    {
        // The new object reuses the same label string reference; the other values are copied as
        // they stand.
        return new TextFormatting(color, display, position, fontStyle, weight, label);
    }

    object ICloneable.Clone()
    {
        return Duplicate();
    }

    private static bool AreEqual(TextFormatting left, TextFormatting right)
    {
        // The same reference, including both being null, counts as equal; exactly one null counts
        // as unequal.
        if (ReferenceEquals(left, right))
            return true;
        if (right == null || left == null)
            return false;
        // Fields are compared with their == operators, and the label uses an ordinal,
        // case-sensitive comparison in which two nulls are equal.
        return left.fontStyle == right.fontStyle
            && left.weight == right.weight
            && left.position == right.position
            && left.color == right.color
            && left.display == right.display
            && string.Equals(left.label, right.label, StringComparison.Ordinal);
    }

    public bool Equals(TextFormatting other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
            return false;
        // Null or any other type gives false before the cast.
        return obj is TextFormatting && Equals((TextFormatting)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Starts at 17, and for each field multiplies by 31 and then adds that field's hash,
            // wrapping on overflow; a null label adds 0. The fields here must stay in step with
            // AreEqual.
            int hash = 17;
            hash = hash * 31 + fontStyle.GetHashCode();
            hash = hash * 31 + weight.GetHashCode();
            hash = hash * 31 + position.GetHashCode();
            hash = hash * 31 + color.GetHashCode();
            hash = hash * 31 + display.GetHashCode();
            hash = hash * 31 + (label == null ? 0 : label.GetHashCode());
            return hash;
        }
    }
}
