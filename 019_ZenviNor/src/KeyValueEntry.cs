/*
 * Pairs a name with a Brush3 and writes them as text lines. Two entries are equal when their names
 * match and BrushComparer.IsSameBrush accepts their brushes. The hash code combines the name and
 * the brush. WriteTo always writes the formatted key, and adds RGB and gray lines only for brushes
 * of kind 0.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class KeyValueEntry : IEquatable<KeyValueEntry>, IDescribable
{
    private string name;

    private Brush3 brush;

    internal KeyValueEntry(string name, Brush3 brush)
    {
        this.name = name;
        this.brush = brush;
    }

    public string GetDescription()
    {
        return this.name;
    }

    internal Brush3 Value()
    {
        return this.brush;
    }

    public bool Equals(KeyValueEntry other)
    {
        if (other == null)
        {
            return false;
        }
        // Same reference means equal, so the brush comparison is skipped.
        if (this == other)
        {
            return true;
        }
        if (GetDescription() == other.GetDescription())
        {
            return BrushComparer.IsSameBrush(this.Value(), other.Value());
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return this.Equals((KeyValueEntry)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying the name hash by 397 before the XOR mixes the two parts. A null brush
        // contributes 0.
        return GetDescription().GetHashCode() * 397 ^ ((this.Value() == null) ? 0 : this.Value().GetHashCode());
    }

    internal string FormatKey()
    {
        return string.Format(ResourceStrings2.GetString(-923463172), GetDescription());
    }

    internal string ToRgbString()
    {
        // Any brush that is not a SolidFill yields an empty string.
        if (!(this.Value() is SolidFill fill))
        {
            return string.Empty;
        }
        // Each 0–255 channel is divided by 255 to give 0–1. For example, 255 gives 1 and 51 gives
        // 0.2. Invariant culture always writes '.' as the decimal point.
        return string.Format(CultureInfo.InvariantCulture, ResourceStrings2.GetString(-923463247), fill.GetShape().bwqv() / 255d, fill.GetShape().bwqw() / 255d, fill.GetShape().bwqx() / 255d);
    }

    internal string ToGrayString()
    {
        if (!(this.Value() is SolidFill fill))
        {
            return string.Empty;
        }
        return string.Format(CultureInfo.InvariantCulture, ResourceStrings2.GetString(-923463335), fill.GetShape().bwqu() / 255d);
    }

    public void WriteTo(StreamWriter writer)
    {
        writer.WriteLine(FormatKey());
        // For kind 0, both color lines are written, but each is empty unless the brush is a
        // SolidFill.
        if (this.Value().GetKind() == 0)
        {
            writer.WriteLine(this.ToRgbString());
            writer.WriteLine(this.ToGrayString());
        }
    }
}
