/*
 * Holds a set of render option values as plain fields. Each field has a get and a set method that
 * read or store it with no validation, conversion or checks against other fields. The constructor
 * records the object type name through SetTypeName. AcceptVisitor passes the instance to a
 * visitor, which must be a CadObjectVisitor2. Until a setter runs, numeric fields read as 0,
 * booleans as false and strings as null, which are the C# defaults.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MentalRayRenderSettings : CadBaseObject
{
    /// <summary>
    /// Nothing ties this field to maxSamples. SetMinSamples(10) after SetMaxSamples(4) leaves the
    /// minimum above the maximum, and both values are returned as stored.
    /// </summary>
    private int minSamples;

    /// <summary>
    /// Null until set. SetProfileName keeps whatever reference it receives, including null or an
    /// empty string.
    /// </summary>
    private string profileName;

    private bool useGlobalIllumination;

    private int maxSamples;

    private bool enableCaustics;

    private bool enableFinalGather;

    private bool enableShadows;

    /// <summary>
    /// Kept as text only. Nothing in this class checks, opens or creates anything at this path.
    /// </summary>
    private string outputPath;

    private string shaderName;

    private int iterationCount;

    private int qualityLevel;

    private int threshold;

    /// <summary>
    /// Stored as a short, so a caller holding an int must cast it. In unchecked code, a cast of
    /// 40000 wraps to -25536 and that value is stored.
    /// </summary>
    private short precision;

    /// <summary>
    /// Like the other double fields, this one accepts negatives, NaN and infinities, because the
    /// setter stores its argument unchanged.
    /// </summary>
    private double gamma;

    private double exposure;

    private double contrast;

    private double brightness;

    private double tolerance;

    private double scale;

    private short renderMode;

    private bool isLocked;

    /// <summary>
    /// Independent of maxDepth. Either field can be larger, since neither setter reads the other.
    /// </summary>
    private int depth;

    /// <summary>
    /// Independent of isHidden. Both can be true at once, because no setter changes the other
    /// field.
    /// </summary>
    private bool isVisible;

    private int bounceCount;

    private int sampleOffset;

    private bool isEnabled;

    /// <summary>
    /// Zero and negative sizes are kept as given. No arithmetic in this class uses this value or
    /// tileSize.
    /// </summary>
    private int blockSize;

    private bool isHidden;

    private double sharpness;

    private int passCount;

    private int tileSize;

    /// <summary>
    /// Defaults to 0 like the other int fields. SetSeed(0) cannot be told apart from a seed that
    /// was never set.
    /// </summary>
    private int seed;

    private int memoryLimit;

    private bool isRecursive;

    private int bucketCount;

    private bool isAdaptive;

    private bool isJittered;

    private bool isDeferred;

    /// <summary>
    /// A zero ratio is stored as is. No division happens here, so nothing fails until some other
    /// code uses the value.
    /// </summary>
    private double aspectRatio;

    private double focalLength;

    private double apertureSize;

    private short filterType;

    private short filterWidth;

    private double noiseLevel;

    private short colorSpace;

    private short outputFormat;

    private short gammaMode;

    private string description;

    private int maxDepth;

    private short pixelFormat;

    private short dither;

    private bool hasBackground;

    private double backgroundLevel;

    /// <summary>
    /// The type name is set at construction, so it is present before any setter runs.
    /// </summary>
    public MentalRayRenderSettings()
    {
        SetTypeName(CadObjectTypeName.MENTALRAYRENDERSETTINGS);
    }

    public int GetMinSamples()
    {
        return minSamples;
    }

    /// <summary>
    /// Plain assignment: a later call replaces an earlier value, and no event, flag or check
    /// follows.
    /// </summary>
    public void SetMinSamples(int value)
    {
        minSamples = value;
    }

    public string GetProfileName()
    {
        return profileName;
    }

    /// <summary>
    /// The getter later returns this same string instance, because the field holds the reference
    /// that was passed in.
    /// </summary>
    public void SetProfileName(string value)
    {
        profileName = value;
    }

    public bool GetUseGlobalIllumination()
    {
        return useGlobalIllumination;
    }

    public void SetUseGlobalIllumination(bool value)
    {
        useGlobalIllumination = value;
    }

    public int GetMaxSamples()
    {
        return maxSamples;
    }

    public void SetMaxSamples(int value)
    {
        maxSamples = value;
    }

    public bool GetEnableCaustics()
    {
        return enableCaustics;
    }

    public void SetEnableCaustics(bool value)
    {
        enableCaustics = value;
    }

    public bool GetEnableFinalGather()
    {
        return enableFinalGather;
    }

    public void SetEnableFinalGather(bool value)
    {
        enableFinalGather = value;
    }

    public bool GetEnableShadows()
    {
        return enableShadows;
    }

    public void SetEnableShadows(bool value)
    {
        enableShadows = value;
    }

    public string GetOutputPath()
    {
        return outputPath;
    }

    public void SetOutputPath(string value)
    {
        outputPath = value;
    }

    public string GetShaderName()
    {
        return shaderName;
    }

    public void SetShaderName(string value)
    {
        shaderName = value;
    }

    public int GetIterationCount()
    {
        return iterationCount;
    }

    public void SetIterationCount(int value)
    {
        iterationCount = value;
    }

    public int GetQualityLevel()
    {
        return qualityLevel;
    }

    public void SetQualityLevel(int value)
    {
        qualityLevel = value;
    }

    public int GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(int value)
    {
        threshold = value;
    }

    public short GetPrecision()
    {
        return precision;
    }

    public void SetPrecision(short value)
    {
        precision = value;
    }

    public double GetGamma()
    {
        return gamma;
    }

    /// <summary>
    /// Accepts any double. For example, SetGamma(-1.0) is stored and then returned by GetGamma
    /// unchanged.
    /// </summary>
    public void SetGamma(double value)
    {
        gamma = value;
    }

    public double GetExposure()
    {
        return exposure;
    }

    public void SetExposure(double value)
    {
        exposure = value;
    }

    public double GetContrast()
    {
        return contrast;
    }

    public void SetContrast(double value)
    {
        contrast = value;
    }

    public double GetBrightness()
    {
        return brightness;
    }

    public void SetBrightness(double value)
    {
        brightness = value;
    }

    public double GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double value)
    {
        tolerance = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public short GetRenderMode()
    {
        return renderMode;
    }

    /// <summary>
    /// Like every short setter here, this takes the full range from -32768 to 32767 with no check
    /// against known modes.
    /// </summary>
    public void SetRenderMode(short value)
    {
        renderMode = value;
    }

    public bool GetIsLocked()
    {
        return isLocked;
    }

    public void SetIsLocked(bool value)
    {
        isLocked = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public bool GetIsVisible()
    {
        return isVisible;
    }

    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }

    public int GetBounceCount()
    {
        return bounceCount;
    }

    public void SetBounceCount(int value)
    {
        bounceCount = value;
    }

    public int GetSampleOffset()
    {
        return sampleOffset;
    }

    public void SetSampleOffset(int value)
    {
        sampleOffset = value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    /// <summary>
    /// Only this setter changes isEnabled. None of the other setters reads or changes it.
    /// </summary>
    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public int GetBlockSize()
    {
        return blockSize;
    }

    public void SetBlockSize(int value)
    {
        blockSize = value;
    }

    public bool GetIsHidden()
    {
        return isHidden;
    }

    public void SetIsHidden(bool value)
    {
        isHidden = value;
    }

    public double GetSharpness()
    {
        return sharpness;
    }

    public void SetSharpness(double value)
    {
        sharpness = value;
    }

    public int GetPassCount()
    {
        return passCount;
    }

    public void SetPassCount(int value)
    {
        passCount = value;
    }

    public int GetTileSize()
    {
        return tileSize;
    }

    public void SetTileSize(int value)
    {
        tileSize = value;
    }

    public int GetSeed()
    {
        return seed;
    }

    public void SetSeed(int value)
    {
        seed = value;
    }

    public int GetMemoryLimit()
    {
        return memoryLimit;
    }

    /// <summary>
    /// The int type caps the stored limit at 2147483647, and negative values are kept as they are.
    /// </summary>
    public void SetMemoryLimit(int value)
    {
        memoryLimit = value;
    }

    public bool GetIsRecursive()
    {
        return isRecursive;
    }

    public void SetIsRecursive(bool value)
    {
        isRecursive = value;
    }

    public int GetBucketCount()
    {
        return bucketCount;
    }

    public void SetBucketCount(int value)
    {
        bucketCount = value;
    }

    public bool GetIsAdaptive()
    {
        return isAdaptive;
    }

    public void SetIsAdaptive(bool value)
    {
        isAdaptive = value;
    }

    public bool GetIsJittered()
    {
        return isJittered;
    }

    public void SetIsJittered(bool value)
    {
        isJittered = value;
    }

    public bool GetIsDeferred()
    {
        return isDeferred;
    }

    public void SetIsDeferred(bool value)
    {
        isDeferred = value;
    }

    public double GetAspectRatio()
    {
        return aspectRatio;
    }

    public void SetAspectRatio(double value)
    {
        aspectRatio = value;
    }

    public double GetFocalLength()
    {
        return focalLength;
    }

    public void SetFocalLength(double value)
    {
        focalLength = value;
    }

    public double GetApertureSize()
    {
        return apertureSize;
    }

    public void SetApertureSize(double value)
    {
        apertureSize = value;
    }

    public short GetFilterType()
    {
        return filterType;
    }

    public void SetFilterType(short value)
    {
        filterType = value;
    }

    public short GetFilterWidth()
    {
        return filterWidth;
    }

    public void SetFilterWidth(short value)
    {
        filterWidth = value;
    }

    public double GetNoiseLevel()
    {
        return noiseLevel;
    }

    public void SetNoiseLevel(double value)
    {
        noiseLevel = value;
    }

    public short GetColorSpace()
    {
        return colorSpace;
    }

    public void SetColorSpace(short value)
    {
        colorSpace = value;
    }

    public short GetOutputFormat()
    {
        return outputFormat;
    }

    public void SetOutputFormat(short value)
    {
        outputFormat = value;
    }

    public short GetGammaMode()
    {
        return gammaMode;
    }

    public void SetGammaMode(short value)
    {
        gammaMode = value;
    }

    public string GetDescription()
    {
        return description;
    }

    /// <summary>
    /// Null clears the description, and any length is stored.
    /// </summary>
    public void SetDescription(string value)
    {
        description = value;
    }

    public int GetMaxDepth()
    {
        return maxDepth;
    }

    public void SetMaxDepth(int value)
    {
        maxDepth = value;
    }

    public short GetPixelFormat()
    {
        return pixelFormat;
    }

    public void SetPixelFormat(short value)
    {
        pixelFormat = value;
    }

    public short GetDither()
    {
        return dither;
    }

    public void SetDither(short value)
    {
        dither = value;
    }

    public bool GetHasBackground()
    {
        return hasBackground;
    }

    public void SetHasBackground(bool value)
    {
        hasBackground = value;
    }

    public double GetBackgroundLevel()
    {
        return backgroundLevel;
    }

    /// <summary>
    /// The last stored value wins. No clamping to any range is done.
    /// </summary>
    public void SetBackgroundLevel(double value)
    {
        backgroundLevel = value;
    }

    /// <summary>
    /// The cast requires a CadObjectVisitor2. Any other ICadEntityVisitor implementation throws
    /// InvalidCastException, and a null visitor throws NullReferenceException at the call.
    /// </summary>
    internal override void AcceptVisitor(ICadEntityVisitor visitor)
    {
        ((CadObjectVisitor2)visitor).VisitCadSpatialIndexRecord(this);
    }
}
