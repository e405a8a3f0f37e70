/// <summary>
/// Creates a RasterOperation2 bound to itself and exposes it as the target. ToColor passes 255 and
/// three key channels to Color2.fgne, shifting any channel above 255 right by 8 first: 0xFF00
/// becomes 255, and 300 becomes 1.
/// </summary>
internal sealed class RgbPaletteProvider : ApplyCommandBase
{
    private readonly RecordHandlerBase2 dispatcher;

    public RgbPaletteProvider()
    {
        this.dispatcher = new RasterOperation2(this);
    }

    public override RecordHandlerBase2 GetTarget()
    {
        return this.dispatcher;
    }

    private Color2 ToColor(DualIndexKey key)
    {
        int num = key.GetChannelA();
        int num2 = key.GetChannelB();
        int num3 = key.GetChannelC();
        key.GetChannelD();
        if (num > 255)
        {
            num >>= 8;
        }

        if (num2 > 255)
        {
            num2 >>= 8;
        }

        if (num3 > 255)
        {
            num3 >>= 8;
        }

        return Color2.fgne(255, num, num2, num3);
    }
}
