/// <summary>
/// Mutable holder for image-decoding parameters: sample layout, strip and tile geometry,
/// resolution, color tables and text tags. It is read and written only through plain get/set pairs
/// that do no validation. CreateDefault allocates the byte-count and color arrays and sets starting
/// values, while the public constructor leaves every field at its type default. Array getters hand
/// out the stored array itself, so a caller that writes into a returned array changes this state.
/// </summary>
internal sealed class DecoderState11
{
    private byte bitsPerSample;
    private bool hasAlpha;
    /// <summary>
    /// CreateDefault sets this to false. It is stored apart from tileWidth, tileHeight and
    /// tileByteCounts, and nothing here keeps them in step.
    /// </summary>
    private bool isTiled;
    private bool isCompressed;
    private int samplesPerPixel;
    private ushort predictor;
    private bool isLittleEndian;
    private int rowsPerStrip;
    private int stripCount;
    private int tileWidth;
    private int tileHeight;
    private int imageWidth;
    private int imageHeight;
    private int frameCount;
    /// <summary>
    /// CreateDefault does not set this, so it is null until a caller stores an array. Nothing here
    /// ties its length to stripCount or to stripByteCounts.
    /// </summary>
    private int[] stripOffsets;
    /// <summary>
    /// Null until set. currentPage is a separate int and is not checked against the length of this
    /// array.
    /// </summary>
    private string[] pageNames;
    private int currentPage;
    private ProgressionOrder2 colorMode;
    /// <summary>
    /// CreateDefault allocates 32 entries, each left at its default.
    /// </summary>
    private ExtendedHeader[] colorTable;
    private uint maxFrameSize;
    private int extraSamples;
    /// <summary>
    /// CreateDefault allocates 100 entries for this table and for greenTable, and all of them start
    /// at 0.
    /// </summary>
    private float[] redTable;
    private float[] greenTable;
    private int sampleDepth;
    private int tileRowCount;
    private int tileColumnCount;
    private int fillOrder;
    private bool isFlippedHorizontally;
    private int resolutionUnit;
    private int xResolution;
    private int yResolution;
    private int[] tileByteCounts;
    private int[] stripByteCounts;
    /// <summary>
    /// Software and artist are null until set, and CreateDefault sets neither.
    /// </summary>
    private string software;
    private string artist;
    private int orientation;
    private int planarConfig;
    private int compressionScheme;
    private int thresholdMode;
    private int rowCount;
    private int columnCount;
    /// <summary>
    /// Stored apart from resolutionSetting; setting one does not change the other.
    /// </summary>
    private bool hasResolutionSetting;

    private SelneNo.ResolutionSetting resolutionSetting;


    /// <summary>
    /// Leaves arrays and strings null, numbers 0, flags false and colorMode at its zero value.
    /// CreateDefault is the path that allocates the arrays.
    /// </summary>
    public DecoderState11()
    {
    }

    /// <summary>
    /// Every accessor pair below stores or returns the value as given, with no range or null check,
    /// so negative counts and zero sizes are kept.
    /// </summary>
    public byte GetBitsPerSample()
    {
        return bitsPerSample;
    }

    public void SetBitsPerSample(byte value)
    {
        bitsPerSample = value;
    }

    public bool GetHasAlpha()
    {
        return hasAlpha;
    }

    public void SetHasAlpha(bool value)
    {
        hasAlpha = value;
    }

    public bool GetIsTiled()
    {
        return isTiled;
    }

    public void SetIsTiled(bool value)
    {
        isTiled = value;
    }

    public bool GetIsCompressed()
    {
        return isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }

    public int GetSamplesPerPixel()
    {
        return samplesPerPixel;
    }

    public void SetSamplesPerPixel(int value)
    {
        samplesPerPixel = value;
    }

    public ushort GetPredictor()
    {
        return predictor;
    }

    public void SetPredictor(ushort value)
    {
        predictor = value;
    }

    public bool GetIsLittleEndian()
    {
        return isLittleEndian;
    }

    public void SetIsLittleEndian(bool value)
    {
        isLittleEndian = value;
    }

    public int GetRowsPerStrip()
    {
        return rowsPerStrip;
    }

    public void SetRowsPerStrip(int value)
    {
        rowsPerStrip = value;
    }

    public int GetStripCount()
    {
        return stripCount;
    }

    public void SetStripCount(int value)
    {
        stripCount = value;
    }

    public int GetTileWidth()
    {
        return tileWidth;
    }

    public void SetTileWidth(int value)
    {
        tileWidth = value;
    }

    public int GetTileHeight()
    {
        return tileHeight;
    }

    public void SetTileHeight(int value)
    {
        tileHeight = value;
    }

    public int GetImageWidth()
    {
        return imageWidth;
    }

    public void SetImageWidth(int value)
    {
        imageWidth = value;
    }

    public int GetImageHeight()
    {
        return imageHeight;
    }

    public void SetImageHeight(int value)
    {
        imageHeight = value;
    }

    public int GetFrameCount()
    {
        return frameCount;
    }

    public void SetFrameCount(int value)
    {
        frameCount = value;
    }

    /// <summary>
    /// Returns the stored reference, not a copy, and SetStripOffsets likewise keeps the caller's
    /// array.
    /// </summary>
    public int[] GetStripOffsets()
    {
        return stripOffsets;
    }

    public void SetStripOffsets(int[] value)
    {
        stripOffsets = value;
    }

    public string[] GetPageNames()
    {
        return pageNames;
    }

    public void SetPageNames(string[] value)
    {
        pageNames = value;
    }

    public int GetCurrentPage()
    {
        return currentPage;
    }

    public void SetCurrentPage(int value)
    {
        currentPage = value;
    }

    public ProgressionOrder2 GetColorMode()
    {
        return colorMode;
    }

    public void SetColorMode(ProgressionOrder2 value)
    {
        colorMode = value;
    }

    public ExtendedHeader[] GetColorTable()
    {
        return colorTable;
    }

    public void SetColorTable(ExtendedHeader[] value)
    {
        colorTable = value;
    }

    /// <summary>
    /// CreateDefault does not set this, so it stays 0 there.
    /// </summary>
    public uint GetMaxFrameSize()
    {
        return maxFrameSize;
    }

    public void SetMaxFrameSize(uint value)
    {
        maxFrameSize = value;
    }

    public int GetExtraSamples()
    {
        return extraSamples;
    }

    public void SetExtraSamples(int value)
    {
        extraSamples = value;
    }

    public float[] GetRedTable()
    {
        return redTable;
    }

    public void SetRedTable(float[] value)
    {
        redTable = value;
    }

    public float[] GetGreenTable()
    {
        return greenTable;
    }

    public void SetGreenTable(float[] value)
    {
        greenTable = value;
    }

    public int GetSampleDepth()
    {
        return sampleDepth;
    }

    public void SetSampleDepth(int value)
    {
        sampleDepth = value;
    }

    /// <summary>
    /// CreateDefault sets this and the tile column count to 64. rowCount and columnCount are
    /// separate fields that start at -1.
    /// </summary>
    public int GetTileRowCount()
    {
        return tileRowCount;
    }

    public void SetTileRowCount(int value)
    {
        tileRowCount = value;
    }

    public int GetTileColumnCount()
    {
        return tileColumnCount;
    }

    public void SetTileColumnCount(int value)
    {
        tileColumnCount = value;
    }

    public int GetFillOrder()
    {
        return fillOrder;
    }

    public void SetFillOrder(int value)
    {
        fillOrder = value;
    }

    public bool GetIsFlippedHorizontally()
    {
        return isFlippedHorizontally;
    }

    public void SetIsFlippedHorizontally(bool value)
    {
        isFlippedHorizontally = value;
    }

    public int GetResolutionUnit()
    {
        return resolutionUnit;
    }

    public void SetResolutionUnit(int value)
    {
        resolutionUnit = value;
    }

    public int GetXResolution()
    {
        return xResolution;
    }

    public void SetXResolution(int value)
    {
        xResolution = value;
    }

    public int GetYResolution()
    {
        return yResolution;
    }

    public void SetYResolution(int value)
    {
        yResolution = value;
    }

    public int[] GetTileByteCounts()
    {
        return tileByteCounts;
    }

    public void SetTileByteCounts(int[] value)
    {
        tileByteCounts = value;
    }

    public int[] GetStripByteCounts()
    {
        return stripByteCounts;
    }

    public void SetStripByteCounts(int[] value)
    {
        stripByteCounts = value;
    }

    public string GetSoftware()
    {
        return software;
    }

    public void SetSoftware(string value)
    {
        software = value;
    }

    public string GetArtist()
    {
        return artist;
    }

    public void SetArtist(string value)
    {
        artist = value;
    }

    public int GetOrientation()
    {
        return orientation;
    }

    public void SetOrientation(int value)
    {
        orientation = value;
    }

    public int GetPlanarConfig()
    {
        return planarConfig;
    }

    public void SetPlanarConfig(int value)
    {
        planarConfig = value;
    }

    public int GetCompressionScheme()
    {
        return compressionScheme;
    }

    public void SetCompressionScheme(int value)
    {
        compressionScheme = value;
    }

    public int GetThresholdMode()
    {
        return thresholdMode;
    }

    public void SetThresholdMode(int value)
    {
        thresholdMode = value;
    }

    public int GetRowCount()
    {
        return rowCount;
    }

    public void SetRowCount(int value)
    {
        rowCount = value;
    }

    public int GetColumnCount()
    {
        return columnCount;
    }

    public void SetColumnCount(int value)
    {
        columnCount = value;
    }

    public bool GetHasResolutionSetting()
    {
        return hasResolutionSetting;
    }

    public void SetHasResolutionSetting(bool value)
    {
        hasResolutionSetting = value;
    }

    public SelneNo.ResolutionSetting GetResolutionSetting()
    {
        return resolutionSetting;
    }

    public void SetResolutionSetting(SelneNo.ResolutionSetting value)
    {
        resolutionSetting = value;
    }

    /// <summary>
    /// Allocates the strip and tile byte-count arrays with 33 entries each, the red and green
    /// tables with 100 each, and the color table with 32, then sets starting numbers. Later calls
    /// overwrite earlier ones. Extra samples and image width are first set to 0 and end at 1, so
    /// the result has image width 1, image height 0, frame count 0, extra samples 1 and sample
    /// depth 6.
    /// </summary>
    public static DecoderState11 CreateDefault()
    {
        // Fields not set below, such as tile width and height, rows per strip, strip offsets, page
        // names, resolutions, software and artist, stay at their defaults.
        DecoderState11 state = new DecoderState11();
        state.SetStripByteCounts(new int[33]);
        state.SetTileByteCounts(new int[33]);
        state.SetRedTable(new float[100]);
        state.SetGreenTable(new float[100]);
        state.SetColorTable(new ExtendedHeader[32]);
        state.SetPredictor(0);
        state.SetSamplesPerPixel(0);
        state.SetSampleDepth(6);
        state.SetTileRowCount(64);
        state.SetTileColumnCount(64);
        state.SetColorMode(ProgressionOrder2.LRCP);
        // Resolution unit, row count and column count start at -1 rather than 0, and readers see
        // -1 until a value is stored.
        state.SetResolutionUnit(-1);
        state.SetCompressionScheme(1);
        state.SetThresholdMode(1);
        state.SetIsTiled(false);
        state.SetRowCount(-1);
        state.SetColumnCount(-1);
        // This writes through the getter into the array allocated above, which works because the
        // getter returns the stored array rather than a copy.
        state.GetRedTable()[0] = 0f;
        state.SetExtraSamples(0);
        state.SetImageWidth(0);
        state.SetImageHeight(0);
        state.SetFrameCount(0);
        state.SetHasAlpha(false);
        state.SetExtraSamples(1);
        state.SetImageWidth(1);
        return state;
    }
}
