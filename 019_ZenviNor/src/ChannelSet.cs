/// <summary>
/// Fans bits out to 33 RangeEncoder3 instances: 32 positional encoders filled by Write and one
/// extra encoder fed by EncodeBit. Begin, Draw and End forward to all 33 in the same order,
/// positional ones first, then the extra one.
/// </summary>
internal sealed class ChannelSet : IPlotSink
{
    private RangeEncoder3[] bitEncoders;

    private RangeEncoder3 extraEncoder;

    public ChannelSet()
    {
        bitEncoders = new RangeEncoder3[32];
        int i;
        for (i = 0; i < bitEncoders.Length; i++)
        {
            bitEncoders[i] = new RangeEncoder3();
        }

        extraEncoder = new RangeEncoder3();
    }

    public void Begin()
    {
        int i;
        for (i = 0; i < 32; i++)
        {
            bitEncoders[i].Begin();
        }

        extraEncoder.Begin();
    }

    public void EncodeBit(bool skip)
    {
        extraEncoder.EncodeBit(skip);
    }

    public void Write(int byteCount, uint value)
    {
        // byteCount works as a bit count taken from the most significant end: byteCount 3 and
        // value 5 (101) give encoders 0, 1 and 2 true, false and true. Values from 0 to 32 stay
        // inside bitEncoders.
        var num = 1u << byteCount - 1;
        for (var i = 0; i < byteCount; i++)
        {
            var skip = 0L != (value & num);
            bitEncoders[i].EncodeBit(skip);
            num >>= 1;
        }
    }

    public void Draw(BitWriter9 pageRegionItem)
    {
        int i;
        for (i = 0; i < 32; i++)
        {
            bitEncoders[i].Draw(pageRegionItem);
        }

        extraEncoder.Draw(pageRegionItem);
    }

    public void End()
    {
        int i;
        for (i = 0; i < 32; i++)
        {
            bitEncoders[i].End();
        }

        extraEncoder.End();
    }
}
