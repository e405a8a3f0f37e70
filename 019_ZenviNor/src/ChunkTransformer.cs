/// <summary>
/// Abstract row transform that routes each Transform call to ProcessForward or ProcessReverse using
/// a flag cached by OnConfigured. The flag is true when the inherited ataa equals
/// ColorValue.GetPresetT(). Until OnConfigured runs, the flag stays false and ProcessReverse is
/// used.
/// </summary>
internal abstract class ChunkTransformer : PixelRowWriter
{
    private bool m_littleEndian;
    protected abstract void ProcessForward(byte[] source, int sourceIndex, int sourceCount, int first, int second, byte[] destination, int destinationIndex, int destinationCount);
    protected abstract void ProcessReverse(byte[] source, int sourceIndex, int sourceCount, int first, int second, byte[] destination, int destinationIndex, int destinationCount);

    protected override void Transform(byte[] source, int sourceIndex, int sourceCount, int first, int second, byte[] destination, int destinationIndex, int destinationCount)
    {
        if (m_littleEndian)
            ProcessForward(source, sourceIndex, sourceCount, first, second, destination, destinationIndex, destinationCount);
        else
            ProcessReverse(source, sourceIndex, sourceCount, first, second, destination, destinationIndex, destinationCount);
    }

    protected override void OnConfigured()
    {
        m_littleEndian = ataa == ColorValue.GetPresetT();
    }
}
