/// <summary>
/// Mutable holder for three quantizer tables and fifteen integer settings, each with a plain getter
/// and setter; no method here reads one field to derive or check another.
/// </summary>
internal sealed class ScanState
{
    private QuantizerTable primaryTable;
    private QuantizerTable acTable;
    private QuantizerTable dcTable;
    private int sampleRate;
    private int channelCount;
    private int blockSize;
    private int quality;
    private int restartInterval;
    private int componentCount;
    private int precision;
    private int startSpectral;
    private int endSpectral;
    private int successiveApprox;
    private int mcuWidth;
    private int mcuHeight;
    private int scanCount;
    private int maxSamplingH;
    private int maxSamplingV;
    public ScanState() : base()
    {
        // Each table gets its own instance, so the three never share state; the integer fields
        // stay 0 until they are set.
        this.SetPrimaryTable(new QuantizerTable());
        this.SetAcTable(new QuantizerTable());
        this.SetDcTable(new QuantizerTable());
    }

    /// <summary>
    /// Table getters return the stored instance itself, so changes made through it are seen by
    /// every holder of this state.
    /// </summary>
    public QuantizerTable GetPrimaryTable()
    {
        return primaryTable;
    }

    /// <summary>
    /// Setters assign without any check, so null or out-of-range values are stored as given.
    /// </summary>
    public void SetPrimaryTable(QuantizerTable value)
    {
        primaryTable = value;
    }

    public QuantizerTable GetAcTable()
    {
        return acTable;
    }

    public void SetAcTable(QuantizerTable value)
    {
        acTable = value;
    }

    public QuantizerTable GetDcTable()
    {
        return dcTable;
    }

    public void SetDcTable(QuantizerTable value)
    {
        dcTable = value;
    }

    public int GetSampleRate()
    {
        return sampleRate;
    }

    public void SetSampleRate(int value)
    {
        sampleRate = value;
    }

    public int GetChannelCount()
    {
        return channelCount;
    }

    public void SetChannelCount(int value)
    {
        channelCount = value;
    }

    public int GetBlockSize()
    {
        return blockSize;
    }

    public void SetBlockSize(int value)
    {
        blockSize = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        quality = value;
    }

    public int GetRestartInterval()
    {
        return restartInterval;
    }

    public void SetRestartInterval(int value)
    {
        restartInterval = value;
    }

    public int GetComponentCount()
    {
        return componentCount;
    }

    public void SetComponentCount(int value)
    {
        componentCount = value;
    }

    public int GetPrecision()
    {
        return precision;
    }

    public void SetPrecision(int value)
    {
        precision = value;
    }

    public int GetStartSpectral()
    {
        return startSpectral;
    }

    public void SetStartSpectral(int value)
    {
        startSpectral = value;
    }

    public int GetEndSpectral()
    {
        return endSpectral;
    }

    public void SetEndSpectral(int value)
    {
        endSpectral = value;
    }

    public int GetSuccessiveApprox()
    {
        return successiveApprox;
    }

    public void SetSuccessiveApprox(int value)
    {
        successiveApprox = value;
    }

    public int GetMcuWidth()
    {
        return mcuWidth;
    }

    public void SetMcuWidth(int value)
    {
        mcuWidth = value;
    }

    public int GetMcuHeight()
    {
        return mcuHeight;
    }

    public void SetMcuHeight(int value)
    {
        mcuHeight = value;
    }

    public int GetScanCount()
    {
        return scanCount;
    }

    public void SetScanCount(int value)
    {
        scanCount = value;
    }

    public int GetMaxSamplingH()
    {
        return maxSamplingH;
    }

    public void SetMaxSamplingH(int value)
    {
        maxSamplingH = value;
    }

    public int GetMaxSamplingV()
    {
        return maxSamplingV;
    }

    public void SetMaxSamplingV(int value)
    {
        maxSamplingV = value;
    }
}
