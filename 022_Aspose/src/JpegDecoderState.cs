/// <summary>
/// Mutable JPEG decoding state: precision, component count, entropy and histogram tables keyed by
/// byte, restart interval and remaining restarts, frame and scan headers, MCU count, output and
/// position. The constructor creates only the component list.
/// </summary>
internal sealed class JpegDecoderState
{
    public int Precision;

    private int componentCount;
    private clw decoder;
    private System.Collections.Generic.Dictionary<byte, Aspose.PSD.FileFormats.Jpeg.EntropyTable> entropyTables;
    private int restartInterval;
    private JpegFrameInfo frameInfo;

    private hn scanHeader;
    private int mcuCount;

    private int restartsLeft;

    private System.Collections.Generic.Dictionary<byte, HistogramData> histograms;
    private bfp output;
    private int position;
    private System.Collections.Generic.List<akb> components;
    private int scanIndex;

    public JpegDecoderState()
        : base()
    {
        this.components = new System.Collections.Generic.List<akb>();
    }
}
