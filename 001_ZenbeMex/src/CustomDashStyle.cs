/*
 * Stores a custom dash pattern as a list of dash segments and turns it into a float array that is
 * written after the custom dash style. Segments() creates the list on first access, so callers
 * never get null. Clone fills a new list with cljd of each segment, so the copy has its own list.
 * Equality compares the kind and both segment lists through ccfz, and the hash combines the kind's
 * hash with the hash of every segment.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using ZenbeMex.XAttr;

internal sealed class CustomDashStyle : ChoiceValue
{
    [xxb]
    List<DashSegment> segments;
    public CustomDashStyle()
    {
    }

    internal override void ApplyTo(NodeWriter2 writer)
    {
        // Each segment gives two entries, cljb and then cljc. Segments giving (3, 1) and (1, 1)
        // produce [3, 1, 1, 1].
        float[] pattern = new float[Segments().Count * 2];
        for (int i = 0; i < Segments().Count; i++)
        {
            DashSegment segment = Segments()[i];
            pattern[i * 2] = (float)segment.cljb();
            pattern[i * 2 + 1] = (float)segment.cljc();
        }
        // The custom style goes to the writer before its pattern array.
        writer.cedw(DashStyle.Custom);
        writer.cedw(pattern);
    }

    internal override ChoiceValue Clone()
    {
        CustomDashStyle copy = new CustomDashStyle();
        copy.SetSegments(new List<DashSegment>(Segments().Count));
        foreach (DashSegment segment in Segments())
        {
            copy.Segments().Add(segment.cljd());
        }
        return copy;
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }
        if (!ArgumentGuard.AreEquivalent(this, obj))
        {
            return false;
        }
        CustomDashStyle other = (CustomDashStyle)obj;
        return other.Kind() == Kind() && CollectionHelper.ccfz<DashSegment>(other.Segments(), Segments());
    }

    public override int GetHashCode()
    {
        LineKind kind = Kind();
        int hash = kind.GetHashCode();
        foreach (DashSegment segment in Segments())
        {
            // Because XOR ignores order, segment order does not change the hash, and two segments
            // with equal hashes cancel each other out.
            hash ^= segment.GetHashCode();
        }
        return hash;
    }

    [DisplayName]
    internal List<DashSegment> Segments()
    {
        if (segments == null)
        {
            segments = new List<DashSegment>();
        }
        return segments;
    }

    internal void SetSegments(List<DashSegment> value)
    {
        segments = value;
    }

    internal override LineKind Kind()
    {
        return LineKind.Custom;
    }
}
