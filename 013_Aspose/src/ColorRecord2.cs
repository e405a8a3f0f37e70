/*
 * A record of kind SetCompositingQuality that keeps its quality value in the low byte of the
 * inherited flags word and reports a body length of zero.
 */
using System.Text;

internal sealed class ColorRecord2 : BoxRecordBase
{
    internal ColorRecord2()
    {
        base.SetKind(ColorKind.SetCompositingQuality);
    }

    internal ColorRecord2(BoxRecord other) : base(other)
    {
    }

    internal CompositingQuality2 GetColorKind()
    {
        // Reads only the low byte, so the high byte of the flags has no effect on the quality.
        return (CompositingQuality2)this.GetLowByte();
    }

    internal void SetColorKind(CompositingQuality2 quality)
    {
        base.SetLowByte((byte)quality);
    }

    public override string ToString()
    {
        return string.Format(StringTable.GetString(2013519184), base.ToString(), GetColorKind());
    }

    internal override int ComputeBodyLength()
    {
        return 0;
    }
}
