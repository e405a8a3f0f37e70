/// <summary>
/// Bundles a window buffer, a larger pack buffer and a compression engine, wired to read from the
/// first buffer and write into the second.
/// </summary>
internal sealed class CompressionBuffers
{
    public byte[] WindowBuffer;
    public byte[] PackBuffer;
    public int ReadPosition;
    public int ChunkSize;
    public int Flags;
    public int WritePosition;
    public int PendingLength;
    public CompressionEngine Encoder;

    public CompressionBuffers(int bufferSize, CompressionLevelSetting level, SlidingWindow window, int chunkSize)
    {
        this.WindowBuffer = new byte[bufferSize];
        // Adds 10 bytes for every started 32768-byte block, so a size of 65536 gives 65536 + 3 *
        // 10 = 65566.
        int packSize = bufferSize + (bufferSize / 32768 + 1) * 5 * 2;
        this.PackBuffer = new byte[packSize];
        this.Encoder = new CompressionEngine();
        this.Encoder.Initialize(level, false);
        this.Encoder.OutputBuffer = this.PackBuffer;
        this.Encoder.InputBuffer = this.WindowBuffer;
        this.ChunkSize = chunkSize;
    }
}
