/// <summary>
/// Forces a channel to 0 or 255 by whether top plus bottom exceeds 255, with a bottom of 0 counted
/// as 1 (200 and 100 give 255), then mixes that with top by opacity.
/// </summary>
internal sealed class ByteBlendOperation2 : ColorBlenderBase2
{
    public override byte BlendChannel(byte top, byte bottom, byte opacity, byte reserved1, byte reserved2)
    {
        byte addend = bottom;
        if (addend == 0)
        {
            addend = 1;
        }

        int mixed;
        if ((int)top + (int)addend <= 255)
        {
            mixed = 0;
        }
        else
        {
            mixed = 255;
        }

        return BlendWithOpacity((int)top, mixed, (int)opacity);
    }
}
