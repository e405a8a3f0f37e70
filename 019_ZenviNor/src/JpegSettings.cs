/*
 * Holds JPEG options, each behind a get/set pair: quality and its derived scale factor,
 * compression and color modes, bit depth, source streams, metadata handlers, buffers and limits.
 * SetQuality is the only setter here that validates its input and keeps two fields in step. It
 * rejects values outside 1..100 and recomputes scaleFactor through ComputeScaleFactor. The copy
 * constructor carries over part of another instance's state, and the remaining fields start from
 * their initializers.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.ImageOptions;
using ZenviNor.Sources;

internal class JpegSettings : ImageBase
{
    private int scaleFactor;
    private int quality;
    private JpegCompressionMode compressionMode;
    private StreamSource primarySource;
    private StreamSource secondarySource;
    private string label;
    private ExifBlockBuilder progressHandler;
    private JfifHeader outputFilter;
    private int offset;
    private CodecMode progressTracker;
    private FrameInfo streamWriter;
    private byte[] buffer;
    private byte[] checksum;
    private ImageWriter imageWriter;
    private RdOptimizerSettings optimizerSettings;
    /// <summary>
    /// Defaults are YCbCr color, 8-bit samples, a maxMemory of 104857600, caching on and inches as
    /// the unit.
    /// </summary>
    private JpegCompressionColorMode colorMode = JpegCompressionColorMode.YCbCr;
    private byte bitDepth = 8;
    private int maxMemory = 104857600;
    private bool useCache = true;
    private LengthUnit4 units = LengthUnit4.Inch;

    /// <summary>
    /// Quality 75 gives a scaleFactor of 50 through ComputeScaleFactor.
    /// </summary>
    public JpegSettings()
    {
        SetQuality(75);
    }

    /// <summary>
    /// Uses plain assignments, so reference-type members are shared with other. quality and
    /// scaleFactor are copied as they are, without passing through SetQuality. offset,
    /// progressTracker, streamWriter, buffer, checksum, imageWriter, maxMemory, useCache and units
    /// are not copied and keep their initial values.
    /// </summary>
    public JpegSettings(JpegSettings other) : base(other)
    {
        quality = other.quality;
        scaleFactor = other.scaleFactor;
        compressionMode = other.compressionMode;
        primarySource = other.primarySource;
        secondarySource = other.secondarySource;
        colorMode = other.colorMode;
        label = other.label;
        progressHandler = other.progressHandler;
        outputFilter = other.outputFilter;
        bitDepth = other.bitDepth;
        // The optimizer settings and the source go through their setters; the source accessors and
        // xmpPacket belong to ImageBase.
        SetOptimizerSettings(other.GetOptimizerSettings());
        SetSource(other.GetSource());
        xmpPacket = other.xmpPacket;
    }

    public int GetMaxMemory()
    {
        return maxMemory;
    }

    /// <summary>
    /// A zero or negative value is ignored, and the previous limit stays.
    /// </summary>
    public void SetMaxMemory(int value)
    {
        maxMemory = value > 0 ? value : maxMemory;
    }

    public override XmpPacketWrapper GetXmpPacket()
    {
        return xmpPacket;
    }

    public override void SetXmpPacket(XmpPacketWrapper value)
    {
        xmpPacket = value;
    }

    public JfifHeader GetOutputFilter()
    {
        return outputFilter;
    }

    public void SetOutputFilter(JfifHeader value)
    {
        outputFilter = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public ExifBlockBuilder GetProgressHandler()
    {
        return progressHandler;
    }

    public void SetProgressHandler(ExifBlockBuilder value)
    {
        progressHandler = value;
    }

    public JpegCompressionMode GetCompressionMode()
    {
        return compressionMode;
    }

    public void SetCompressionMode(JpegCompressionMode value)
    {
        compressionMode = value;
    }

    public JpegCompressionColorMode GetColorMode()
    {
        return colorMode;
    }

    public void SetColorMode(JpegCompressionColorMode value)
    {
        colorMode = value;
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    /// <summary>
    /// Throws before changing anything, so quality and scaleFactor are never left out of step.
    /// </summary>
    public void SetQuality(int value)
    {
        if (value > 100 || value < 1)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923424928));
        }
        quality = value;
        scaleFactor = ComputeScaleFactor(value);
    }

    public int GetScaleFactor()
    {
        return scaleFactor;
    }

    public RdOptimizerSettings GetOptimizerSettings()
    {
        return optimizerSettings;
    }

    public void SetOptimizerSettings(RdOptimizerSettings value)
    {
        optimizerSettings = value;
    }

    public StreamSource GetPrimarySource()
    {
        return primarySource;
    }

    public void SetPrimarySource(StreamSource value)
    {
        primarySource = value;
    }

    public StreamSource GetSecondarySource()
    {
        return secondarySource;
    }

    public void SetSecondarySource(StreamSource value)
    {
        secondarySource = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public CodecMode GetProgressTracker()
    {
        return progressTracker;
    }

    public void SetProgressTracker(CodecMode value)
    {
        progressTracker = value;
    }

    public FrameInfo GetStreamWriter()
    {
        return streamWriter;
    }

    public void SetStreamWriter(FrameInfo value)
    {
        streamWriter = value;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public byte[] GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(byte[] value)
    {
        checksum = value;
    }

    public ImageWriter GetImageWriter()
    {
        return imageWriter;
    }

    public void SetImageWriter(ImageWriter value)
    {
        imageWriter = value;
    }

    public bool GetUseCache()
    {
        return useCache;
    }

    public void SetUseCache(bool value)
    {
        useCache = value;
    }

    public LengthUnit4 GetUnits()
    {
        return units;
    }

    public void SetUnits(LengthUnit4 value)
    {
        units = value;
    }

    /// <summary>
    /// Clamps the input to 1..100, then returns 200 − 2q for q of 50 or more and 5000/q below 50.
    /// For example, 75 gives 50, 50 gives 100, 10 gives 500, 1 gives 5000 and 100 gives 0. Integer
    /// division truncates, so 30 gives 166.
    /// </summary>
    private static int ComputeScaleFactor(int value)
    {
        if (value <= 0)
        {
            value = 1;
        }
        if (value > 100)
        {
            value = 100;
        }
        if (value >= 50)
        {
            return 200 - value * 2;
        }
        return 5000 / value;
    }
}
