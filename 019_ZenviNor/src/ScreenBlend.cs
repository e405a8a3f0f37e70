/// <summary>
/// Adds source and backdrop, subtracts their product shifted right seven bits, and passes the
/// result to dpsn with alpha.
/// </summary>
internal sealed class ScreenBlend : ColorBlenderBase2
{
    public override byte BlendChannel(byte source, byte backdrop, byte alpha, byte sourceAlpha, byte backdropAlpha)
    {
        byte num1 = (byte)((int)source + (int)backdrop - ((int)source * (int)backdrop >> 7));
        return dpsn((int)source, (int)num1, (int)alpha);
    }
}
