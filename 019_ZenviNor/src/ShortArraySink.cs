/// <summary>
/// Accepts sample writes and discards them, since WriteSamples has an empty body.
/// </summary>
internal sealed class ShortArraySink : IBufferWriter2
{
    public void WriteSamples(short[] pixels, int destIndex, int lengthPixelFour, int unshiftedAlpha)
    {
    }
}
