/*
 * A text anchor that also carries an index. Two labels are equal when their normalized texts match
 * ordinally and their indexes are equal. The hash uses the text alone, so labels differing only in
 * index share a hash, which stays consistent with that equality.
 */
using System;
using System.Drawing;

internal sealed class LabelWithIndex : TextAnchor2
{
    private readonly int index;

    public LabelWithIndex(PointF location, string text, int index) : base(location, text)
    {
        this.index = index;
    }

    public override bool Equals(object obj)
    {
        LabelWithIndex other = obj as LabelWithIndex;
        if (other == null)
        {
            return false;
        }
        return string.Equals(other.GetNormalizedText(), this.GetNormalizedText(), StringComparison.Ordinal) && this.index == other.index;
    }

    public override int GetHashCode()
    {
        return this.GetNormalizedText().GetHashCode();
    }
}
