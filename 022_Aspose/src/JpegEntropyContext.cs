/*
 * Sets up JPEG entropy-decoding state over a frame-header source: two ten-slot table arrays, a
 * value read from the source, and a default state.
 */
using Aspose.PSD.FileFormats.Jpeg;

internal sealed class JpegEntropyContext : JpegEntropyBase
{
    private readonly Aspose.PSD.FileFormats.Jpeg.EntropyTable[] primaryTables;
    private readonly Aspose.PSD.FileFormats.Jpeg.EntropyTable[] secondaryTables;
    private int headerValue;
    private JpegEntropyBase.EntropyState state;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="bitsStream">encoded bytes</param>
    public JpegEntropyContext(FrameHeaderSource bitsStream)
        : base(bitsStream)
    {
        this.hdg = bitsStream;
        // Both arrays start as ten null slots; no tables are created here.
        secondaryTables = new EntropyTable[10];
        primaryTables = new EntropyTable[10];
        headerValue = this.hdg.xup();
        state = default(JpegEntropyBase.EntropyState);
    }
}
