/*
 * Holds decoding state as plain private fields, each reachable only through a Get/Set pair that
 * stores or returns the value with no checks. CreateDefault is the one place that shapes a
 * context: it allocates the arrays, sets starting values and returns the new instance. Every field
 * it does not touch keeps its type's default value (zero, false or null). Array setters keep the
 * caller's array reference and array getters return it, so writing into the array from
 * GetWeights() or GetBlocks() changes the context's own data.
 */
using ZenviNor;

internal sealed class DecodeContext
{
    /// <summary>
    /// Already 0 by initialisation, and CreateDefault never changes it.
    /// </summary>
    private byte flagByte = 0;

    private bool flagA = false;

    private bool flagB = false;

    private bool flagC = false;

    /// <summary>
    /// CreateDefault sets this and marker to 0, which are already their default values.
    /// </summary>
    private int position;

    private ushort marker;

    private bool flagD;

    /// <summary>
    /// Mode, blockSize, depth and index are not touched by CreateDefault, so a default context
    /// reports 0 for each.
    /// </summary>
    private int mode;

    private int blockSize;

    private int depth;

    private int index;

    private int offset;

    private int limit;

    private int count;

    /// <summary>
    /// CreateDefault leaves this and names null, so any element access needs a prior
    /// SetCoefficients or SetNames call.
    /// </summary>
    private int[] coefficients;

    private string[] names;

    private int level;

    private ProgressionOrder layout;

    /// <summary>
    /// CreateDefault allocates 32 slots but creates no element, so each slot keeps its default
    /// value until assigned.
    /// </summary>
    private StatusRegisters[] blocks;

    private uint checksum;

    /// <summary>
    /// CreateDefault writes 0 and then 1 here, so a default context reports phase 1.
    /// </summary>
    private int phase;

    /// <summary>
    /// CreateDefault gives this and scales 100-element arrays of zeros each.
    /// </summary>
    private float[] weights;

    private float[] scales;

    private int rank;

    private int quality;

    private int bits;

    private int step;

    private bool complete;

    /// <summary>
    /// CreateDefault starts pass, sequence and tag at -1, unlike the 0 that untouched int fields
    /// report.
    /// </summary>
    private int pass;

    private int skip;

    private int window;

    /// <summary>
    /// CreateDefault gives lookup and buckets 33 zero-filled elements each.
    /// </summary>
    private int[] lookup;

    private int[] buckets;
    private string title;
    private string label;

    private int origin;

    private int extent;

    private int group;

    private int code;

    private int sequence;

    private int tag;

    private bool enabled;

    /// <summary>
    /// CreateDefault does not set this, so it holds its type's default value.
    /// </summary>
    private ResolutionSetting resolution;

    public byte GetFlagByte()
    {
        return flagByte;
    }

    public void SetFlagByte(byte value)
    {
        flagByte = value;
    }

    public bool GetFlagA()
    {
        return flagA;
    }

    public void SetFlagA(bool value)
    {
        flagA = value;
    }

    public bool GetFlagB()
    {
        return flagB;
    }

    public void SetFlagB(bool value)
    {
        flagB = value;
    }

    public bool GetFlagC()
    {
        return flagC;
    }

    public void SetFlagC(bool value)
    {
        flagC = value;
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        position = value;
    }

    public ushort GetMarker()
    {
        return marker;
    }

    public void SetMarker(ushort value)
    {
        marker = value;
    }

    public bool GetFlagD()
    {
        return flagD;
    }

    public void SetFlagD(bool value)
    {
        flagD = value;
    }

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }

    public int GetBlockSize()
    {
        return blockSize;
    }

    public void SetBlockSize(int value)
    {
        blockSize = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public int GetLimit()
    {
        return limit;
    }

    public void SetLimit(int value)
    {
        limit = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    /// <summary>
    /// Returns the stored reference, which is null until SetCoefficients is called.
    /// </summary>
    public int[] GetCoefficients()
    {
        return coefficients;
    }

    public void SetCoefficients(int[] value)
    {
        coefficients = value;
    }

    public string[] GetNames()
    {
        return names;
    }

    public void SetNames(string[] value)
    {
        names = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public ProgressionOrder GetLayout()
    {
        return layout;
    }

    public void SetLayout(ProgressionOrder value)
    {
        layout = value;
    }

    /// <summary>
    /// Hands out the array itself, so replacing an element here changes what later callers see.
    /// </summary>
    public StatusRegisters[] GetBlocks()
    {
        return blocks;
    }

    public void SetBlocks(StatusRegisters[] value)
    {
        blocks = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public int GetPhase()
    {
        return phase;
    }

    public void SetPhase(int value)
    {
        phase = value;
    }

    public float[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(float[] value)
    {
        weights = value;
    }

    public float[] GetScales()
    {
        return scales;
    }

    public void SetScales(float[] value)
    {
        scales = value;
    }

    public int GetRank()
    {
        return rank;
    }

    public void SetRank(int value)
    {
        rank = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        quality = value;
    }

    public int GetBits()
    {
        return bits;
    }

    public void SetBits(int value)
    {
        bits = value;
    }

    public int GetStep()
    {
        return step;
    }

    public void SetStep(int value)
    {
        step = value;
    }

    public bool GetComplete()
    {
        return complete;
    }

    public void SetComplete(bool value)
    {
        complete = value;
    }

    public int GetPass()
    {
        return pass;
    }

    public void SetPass(int value)
    {
        pass = value;
    }

    public int GetSkip()
    {
        return skip;
    }

    public void SetSkip(int value)
    {
        skip = value;
    }

    public int GetWindow()
    {
        return window;
    }

    public void SetWindow(int value)
    {
        window = value;
    }

    public int[] GetLookup()
    {
        return lookup;
    }

    public void SetLookup(int[] value)
    {
        lookup = value;
    }

    public int[] GetBuckets()
    {
        return buckets;
    }

    public void SetBuckets(int[] value)
    {
        buckets = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public int GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(int value)
    {
        origin = value;
    }

    public int GetExtent()
    {
        return extent;
    }

    public void SetExtent(int value)
    {
        extent = value;
    }

    public int GetGroup()
    {
        return group;
    }

    public void SetGroup(int value)
    {
        group = value;
    }

    public int GetCode()
    {
        return code;
    }

    public void SetCode(int value)
    {
        code = value;
    }

    public int GetSequence()
    {
        return sequence;
    }

    public void SetSequence(int value)
    {
        sequence = value;
    }

    public int GetTag()
    {
        return tag;
    }

    public void SetTag(int value)
    {
        tag = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public ResolutionSetting GetResolution()
    {
        return resolution;
    }

    public void SetResolution(ResolutionSetting value)
    {
        resolution = value;
    }

    /// <summary>
    /// Each call builds a separate context with its own arrays, so contexts from different calls
    /// share no data.
    /// </summary>
    public static DecodeContext CreateDefault()
    {
        DecodeContext headerInfo = new DecodeContext();

        headerInfo.SetBuckets(new int[33]);
        headerInfo.SetLookup(new int[33]);

        // The locals and the context's weights and scales are the same arrays once set, so a write
        // through ss lands in the context's weights.
        float[] ss = new float[100];
        float[] sb = new float[100];
        headerInfo.SetWeights(ss);
        headerInfo.SetScales(sb);

        StatusRegisters[] wf = new StatusRegisters[32];
        headerInfo.SetBlocks(wf);

        headerInfo.SetMarker(0);
        headerInfo.SetPosition(0);

        headerInfo.SetRank(6);
        headerInfo.SetQuality(64);
        headerInfo.SetBits(64);

        headerInfo.SetLayout(ProgressionOrder.LRCP);

        headerInfo.SetPass(-1);

        // Group and code start at 1, unlike the other untouched ints, which stay 0.
        headerInfo.SetGroup(1);
        headerInfo.SetCode(1);

        headerInfo.SetFlagB(false);
        headerInfo.SetSequence(-1);
        headerInfo.SetTag(-1);

        ss[0] = 0.0f;
        headerInfo.SetPhase(0);

        headerInfo.SetOffset(0);
        headerInfo.SetLimit(0);
        headerInfo.SetCount(0);

        headerInfo.SetFlagA(false);
        // These later calls override SetPhase(0) and SetOffset(0), so a default context ends with
        // phase 1 and offset 1 while limit and count stay 0.
        headerInfo.SetPhase(1);
        headerInfo.SetOffset(1);

        return headerInfo;
    }
}
