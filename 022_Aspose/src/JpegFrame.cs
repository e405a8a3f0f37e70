/// <summary>
/// Holds the decoding state of a JPEG frame so that the decoder parts can share it: the component
/// list and current component index, Huffman and arithmetic table maps, quantization data, spectral
/// range, restart values, MCU count and the bit source. The constructor starts an empty component
/// list; apart from that and GetCurrentComponent, the members are plain get/set pairs with no
/// checks.
/// </summary>
internal sealed class JpegFrame {
    /// <summary>
    /// Index into the component list used by GetCurrentComponent; a value outside the list makes
    /// that call throw.
    /// </summary>
    public int CurrentComponentIndex;
    /// <summary>
    /// The restart interval and the separate running counter below are both stored as given;
    /// nothing here links or resets them.
    /// </summary>
    private int restartInterval;
    private ScanData scanHeader;
    private System.Collections.Generic.Dictionary<byte, Aspose.PSD.FileFormats.Jpeg.EntropyTable> huffmanTables;
    private int precision;
    private ChunkRecord quantization;
    private ExtendedJpegOptions colorTransform;
    private int spectralStart;
    private int spectralEnd;
    private System.Collections.Generic.Dictionary<byte, QuantizationTable> arithmeticTables;
    private BitWriter bitReader;
    private int mcuCount;
    private System.Collections.Generic.List<ScanHeader> frameComponents;
    private int restartCounter;
    public JpegFrame() {
        frameComponents = new System.Collections.Generic.List<ScanHeader>();
    }
    public int GetRestartInterval() {
        return restartInterval;
    }
    public void SetRestartInterval(int value) {
        restartInterval = value;
    }
    public ScanHeader GetCurrentComponent() {
        return frameComponents[CurrentComponentIndex];
    }
    public ScanData GetScanHeader() {
        return scanHeader;
    }
    public void SetScanHeader(ScanData value) {
        scanHeader = value;
    }
    public System.Collections.Generic.Dictionary<byte, Aspose.PSD.FileFormats.Jpeg.EntropyTable> GetHuffmanTables() {
        return huffmanTables;
    }
    /// <summary>
    /// This overload, which takes EntropyTable maps, stores into the field that GetHuffmanTables
    /// returns. The other overload, which takes QuantizationTable maps, fills the arithmetic table
    /// field.
    /// </summary>
    public void SetArithmeticTables(System.Collections.Generic.Dictionary<byte, Aspose.PSD.FileFormats.Jpeg.EntropyTable> value) {
        huffmanTables = value;
    }
    public int GetPrecision() {
        return precision;
    }
    public void SetPrecision(int value) {
        precision = value;
    }
    public ChunkRecord GetQuantization() {
        return quantization;
    }
    public void SetQuantization(ChunkRecord value) {
        quantization = value;
    }
    public ExtendedJpegOptions GetColorTransform() {
        return colorTransform;
    }
    public void SetColorTransform(ExtendedJpegOptions value) {
        colorTransform = value;
    }
    public int GetSpectralEnd() {
        return spectralEnd;
    }
    public void SetSpectralEnd(int value) {
        spectralEnd = value;
    }
    public int GetSpectralStart() {
        return spectralStart;
    }
    public void SetSpectralStart(int value) {
        spectralStart = value;
    }
    public System.Collections.Generic.Dictionary<byte, QuantizationTable> GetArithmeticTables() {
        return arithmeticTables;
    }
    public void SetArithmeticTables(System.Collections.Generic.Dictionary<byte, QuantizationTable> value) {
        arithmeticTables = value;
    }
    public BitWriter GetBitReader() {
        return bitReader;
    }
    public void SetBitReader(BitWriter value) {
        bitReader = value;
    }
    public int GetMcuCount() {
        return mcuCount;
    }
    public void SetMcuCount(int value) {
        mcuCount = value;
    }
    public System.Collections.Generic.List<ScanHeader> GetFrameComponents() {
        return frameComponents;
    }
    /// <summary>
    /// Replaces the list itself, so GetCurrentComponent then indexes the new list, and
    /// CurrentComponentIndex is not reset.
    /// </summary>
    public void SetFrameComponents(System.Collections.Generic.List<ScanHeader> value) {
        frameComponents = value;
    }
    /// <summary>
    /// True only when quantization data is set and the MCU count is nonzero; a negative count also
    /// passes.
    /// </summary>
    public bool HasQuantizationAndMcus() {
        return GetQuantization() != null && GetMcuCount() != 0;
    }
    public int GetRestartCounter() {
        return restartCounter;
    }
    public void SetRestartCounter(int value) {
        restartCounter = value;
    }
}
