/// <summary>
/// Implements IPixelBlitter with a BlitPixels that ignores its arguments and does nothing.
/// </summary>
[StringValue]
internal sealed class DefaultPalette : IPixelBlitter
{
    public void BlitPixels(int p0, int[] mqPtCounter, int cx, int jvUZA, byte[] ptBits, int magnimax, int mps_exchange)
    {
    }
}
