/// <summary>
/// Holds a mutable set of encoder and codestream settings. These are counts such as layers,
/// components, tiles and passes, code-block and precinct sizes, a progression order, and arrays of
/// rates, step sizes, weights and data buffers. Every accessor is a bare field read or write with
/// no range checks, so zero, null and empty arrays are all accepted and validation falls to
/// callers. GetValue hands out a memberwise copy through the value-provider contract. ResetBuffer
/// and ResetState clear selected fields so one instance can be reused.
/// </summary>
internal sealed class Jpeg2000CodingParameters : IValueProvider
{
    private uint layers;
    private Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder progression;
    private uint decompositionLevels;
    private uint codeBlockWidth;
    private uint codeBlockHeight;
    private uint precinctSize;
    /// <summary>
    /// Array fields hold whatever reference their setter received, and nothing copies them, so a
    /// caller that refills or reuses its array after the call changes what this object returns.
    /// </summary>
    private byte[] rawData;
    private byte[] encodedData;
    private uint componentCount;
    private uint tileCount;
    private FileInfoBlock[] bands;
    private uint bitDepth;
    /// <summary>
    /// The buffer and its length are stored separately and nothing ties bufferLength to
    /// buffer.Length, so the two only agree when callers set them together.
    /// </summary>
    private byte[] buffer;
    private uint bufferLength;
    private double[] weights;
    private float[] ratios;
    private float[] distortions;
    private ComponentSpec[] components;
    private uint offset;
    private uint flags;
    private uint quality;
    private ConversionSettings2[] markers;
    private uint passes;
    private string[] names;
    private float[] rates;
    private StepSize[] steps;
    private float[] scales;
    private uint iterations;
    private bool useMct;

    public uint GetLayers()
    {
        return this.layers;
    }

    public void SetLayers(uint value)
    {
        this.layers = value;
    }

    public Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder GetProgression()
    {
        return this.progression;
    }

    public void SetProgression(Aspose.PSD.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder value)
    {
        this.progression = value;
    }

    public uint GetDecompositionLevels()
    {
        return this.decompositionLevels;
    }

    public void SetDecompositionLevels(uint value)
    {
        this.decompositionLevels = value;
    }

    public uint GetCodeBlockWidth()
    {
        return this.codeBlockWidth;
    }

    public void SetCodeBlockWidth(uint value)
    {
        this.codeBlockWidth = value;
    }

    public uint GetCodeBlockHeight()
    {
        return this.codeBlockHeight;
    }

    public void SetCodeBlockHeight(uint value)
    {
        this.codeBlockHeight = value;
    }

    /// <summary>
    /// Returns the stored array itself, so changing its elements changes the rates seen by every
    /// holder of this instance and of its GetValue copies.
    /// </summary>
    public float[] GetRates()
    {
        return this.rates;
    }

    public void SetRates(float[] value)
    {
        this.rates = value;
    }

    public uint GetPrecinctSize()
    {
        return this.precinctSize;
    }

    public void SetPrecinctSize(uint value)
    {
        this.precinctSize = value;
    }

    public StepSize[] GetSteps()
    {
        return this.steps;
    }

    public void SetSteps(StepSize[] value)
    {
        this.steps = value;
    }

    public byte[] GetRawData()
    {
        return this.rawData;
    }

    public void SetRawData(byte[] value)
    {
        this.rawData = value;
    }

    public byte[] GetEncodedData()
    {
        return this.encodedData;
    }

    public void SetEncodedData(byte[] value)
    {
        this.encodedData = value;
    }

    public float[] GetScales()
    {
        return this.scales;
    }

    public void SetScales(float[] value)
    {
        this.scales = value;
    }

    public FileInfoBlock[] GetBands()
    {
        return this.bands;
    }

    public void SetBands(FileInfoBlock[] value)
    {
        this.bands = value;
    }

    public uint GetBitDepth()
    {
        return this.bitDepth;
    }

    public void SetBitDepth(uint value)
    {
        this.bitDepth = value;
    }

    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    public void SetBuffer(byte[] value)
    {
        this.buffer = value;
    }

    public double[] GetWeights()
    {
        return this.weights;
    }

    public void SetWeights(double[] value)
    {
        this.weights = value;
    }

    public float[] GetRatios()
    {
        return this.ratios;
    }

    public void SetRatios(float[] value)
    {
        this.ratios = value;
    }

    public float[] GetDistortions()
    {
        return this.distortions;
    }

    public void SetDistortions(float[] value)
    {
        this.distortions = value;
    }

    public ComponentSpec[] GetComponents()
    {
        return this.components;
    }

    public void SetComponents(ComponentSpec[] value)
    {
        this.components = value;
    }

    public uint GetQuality()
    {
        return this.quality;
    }

    public void SetQuality(uint value)
    {
        this.quality = value;
    }

    public ConversionSettings2[] GetMarkers()
    {
        return this.markers;
    }

    public void SetMarkers(ConversionSettings2[] value)
    {
        this.markers = value;
    }

    public uint GetPasses()
    {
        return this.passes;
    }

    public void SetPasses(uint value)
    {
        this.passes = value;
    }

    public uint GetIterations()
    {
        return this.iterations;
    }

    public void SetIterations(uint value)
    {
        this.iterations = value;
    }

    public bool GetUseMct()
    {
        return this.useMct;
    }

    public void SetUseMct(bool value)
    {
        this.useMct = value;
    }

    public uint GetComponentCount()
    {
        return this.componentCount;
    }

    public void SetComponentCount(uint value)
    {
        this.componentCount = value;
    }

    public uint GetTileCount()
    {
        return this.tileCount;
    }

    public void SetTileCount(uint value)
    {
        this.tileCount = value;
    }

    public uint GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(uint value)
    {
        this.offset = value;
    }

    public uint GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(uint value)
    {
        this.flags = value;
    }

    public uint GetBufferLength()
    {
        return this.bufferLength;
    }

    public void SetBufferLength(uint value)
    {
        this.bufferLength = value;
    }

    public string[] GetNames()
    {
        return this.names;
    }

    public void SetNames(string[] value)
    {
        this.names = value;
    }

    public void ResetBuffer()
    {
        // The length is cleared only when a buffer is present: with a null buffer and a nonzero
        // length set through SetBufferLength, the length stays as it was.
        if (this.buffer != null)
        {
            this.buffer = null;
            this.bufferLength = 0;
        }
    }

    /// <summary>
    /// Creates a shallow copy of this instance.
    /// </summary>
    /// <returns>Copy of this instance.</returns>
    public object GetValue()
    {
        // Value fields are duplicated but each array field is shared. After a copy, writing
        // rates[0] in the copy also changes rates[0] here, while SetRates on the copy replaces the
        // reference only in the copy.
        return this.MemberwiseClone();
    }

    /// <summary>
    /// Clears eight fields only; progression, decomposition levels, code-block width, precinct
    /// size, the data buffers and most arrays keep their values. The buffer reference is left in
    /// place while bufferLength becomes zero, so GetBuffer can still return an array after this
    /// call.
    /// </summary>
    public void ResetState()
    {
        this.layers = 0;
        this.bufferLength = 0;
        this.scales = null;
        this.useMct = false;
        this.passes = 0;
        this.quality = 0;
        this.offset = 0;
        this.codeBlockHeight = 0;
    }
}
