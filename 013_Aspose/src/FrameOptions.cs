using System;

/// <summary>
/// Provides frame encoding options.
/// </summary>
[Codec(MarkerKind.Options)]
internal sealed class FrameOptions : ImageBase
{
    private static readonly ColorMap2 defaultColor;

    private bool trim;
    private int restartInterval;
    private byte predictor;
    private bool optimizeHuffman;
    private byte smoothing;
    private byte pointTransform;
    private bool writeHeader;
    private bool allowSubsampling;
    private int componentCount;
    private ColorMap2 tables;
    private bool? interleaved;
    private int precisionBits;
    private BlockRegion? region2;

    static FrameOptions()
    {
        defaultColor = ColorMap2.u();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameOptions"/> class.
    /// </summary>
    [Constructor]
    public FrameOptions()
    {
        // A restart interval of 1 is the default; trim and writeHeader start as true.
        restartInterval = 1;
        this.trim = true;
        this.writeHeader = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameOptions"/> class from other <see cref="FrameOptions"/> object.
    /// </summary>
    /// <param name="optionsBase">The options to copy.</param>
    public FrameOptions(FrameOptions optionsBase)
        : base(optionsBase)
    {
        restartInterval = 1;
        this.trim = true;
        this.writeHeader = true;

        this.SetWriteHeader(optionsBase.GetWriteHeader());
        this.SetPointTransform(optionsBase.GetPointTransform());
        this.SetSmoothing(optionsBase.GetSmoothing());
        this.SetOptimizeHuffman(optionsBase.GetOptimizeHuffman());
        // The predictor is copied straight into the field, so the 0..7 check in SetPredictor is
        // bypassed.
        predictor = optionsBase.predictor;
        this.Metadata = optionsBase.Metadata;
        this.Tables = optionsBase.Tables;
        // Interleaved is nullable; null means it is not set and is copied as null.
        this.Interleaved = optionsBase?.Interleaved;
        this.SetAllowSubsampling(optionsBase.GetAllowSubsampling());
        this.SetRestartInterval(optionsBase.GetRestartInterval());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameOptions"/> class from a frame descriptor.
    /// </summary>
    /// <param name="descriptor">The frame descriptor.</param>
    /// <param name="template">The options to take the remaining settings from, if any.</param>
    internal FrameOptions(FrameDescriptor descriptor, FrameOptions template = null)
    {
        restartInterval = 1;
        this.trim = true;
        this.writeHeader = true;

        // The settings read from the descriptor go through the setters, so SetPredictor still
        // enforces 0..7.
        this.SetPointTransform(descriptor.ndx());
        this.SetSmoothing(descriptor.nec());
        this.SetOptimizeHuffman(descriptor.c());
        this.SetPredictor(descriptor.nee());
        this.SetPointTransform(descriptor.ndx());
        // Without a template, these settings take defaults: interleaving unset, no subsampling,
        // header written, restart interval 1.
        this.Interleaved = template?.Interleaved;
        this.SetAllowSubsampling(template?.GetAllowSubsampling() ?? false);
        this.SetWriteHeader(template?.GetWriteHeader() ?? true);
        this.SetRestartInterval(template?.GetRestartInterval() ?? 1);
    }

    public bool GetTrim()
    {
        return this.trim;
    }

    public void SetReadOnly(bool value)
    {
        this.trim = value;
    }

    public int GetRestartInterval()
    {
        return restartInterval;
    }

    /// <summary>
    /// Sets the restart interval, from 0 to 65535.
    /// </summary>
    public void SetRestartInterval(int value)
    {
        // The accepted range is 0..65535, the range of an unsigned 16-bit value; 0 is allowed.
        if (value < 0 || value > 65535)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013415853));
        }
        restartInterval = value;
    }

    public byte GetPredictor()
    {
        return predictor;
    }

    /// <summary>
    /// Sets the predictor, from 0 to 7.
    /// </summary>
    public void SetPredictor(byte value)
    {
        if (value > 7)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013415546), StringTable.d(2013415521));
        }
        predictor = value;
    }

    public bool GetOptimizeHuffman()
    {
        return this.optimizeHuffman;
    }

    public void SetOptimizeHuffman(bool value)
    {
        this.optimizeHuffman = value;
    }

    public byte GetSmoothing()
    {
        return this.smoothing;
    }

    public void SetSmoothing(byte value)
    {
        this.smoothing = value;
    }

    public byte GetPointTransform()
    {
        return this.pointTransform;
    }

    public void SetPointTransform(byte value)
    {
        this.pointTransform = value;
    }

    public bool GetWriteHeader()
    {
        return this.writeHeader;
    }

    public void SetWriteHeader(bool value)
    {
        this.writeHeader = value;
    }

    public bool GetAllowSubsampling()
    {
        return this.allowSubsampling;
    }

    public void SetAllowSubsampling(bool value)
    {
        this.allowSubsampling = value;
    }

    public int GetComponentCount()
    {
        return this.componentCount;
    }

    public void SetComponentCount(int value)
    {
        this.componentCount = value;
    }

    [Exposed]
    public ColorMap2 Tables
    {
        get { return this.tables; }
        set { this.tables = value; }
    }

    [Exposed]
    public bool? Interleaved
    {
        get { return this.interleaved; }
        set { this.interleaved = value; }
    }

    /// <summary>
    /// Gets the number of bits per pixel.
    /// </summary>
    /// <returns>The number of bits per pixel.</returns>
    internal int GetPrecisionBits()
    {
        return precisionBits;
    }

    /// <summary>
    /// Sets the number of bits per pixel.
    /// </summary>
    /// <param name="value">Number of bits per pixel, from 2 to 8.</param>
    internal void SetPrecisionBits(int value)
    {
        // Only 2 to 8 bits per pixel are accepted. The field stays 0 until set, and
        // BuildComponents uses it as is.
        if (value < 2 || value > 8)
        {
            throw new ArgumentOutOfRangeException(StringTable.d(2013415484));
        }
        precisionBits = value;
    }

    [Exposed]
    internal BlockRegion? Region2
    {
        get { return this.region2; }
        set { this.region2 = value; }
    }

    internal override ColorProfile2 GetProfileView()
    {
        // When the base has no profile view, a default one from ColorTransforms is used.
        return base.GetProfileView() ?? ColorTransforms.d();
    }

    /// <summary>
    /// Gets the color values.
    /// </summary>
    /// <returns>List{ObjectColor}.</returns>
    internal override ComponentList BuildComponents()
    {
        ComponentList data = new ComponentList();
        // The precision-based RGB format comes first, then the base components.
        data.d(new ColorFormat(new int[] { GetPrecisionBits() }, ColorSpace.Rgb, ColorSpace.Rgb.ToString(), false));
        data.d(base.BuildComponents());
        return data;
    }
}
