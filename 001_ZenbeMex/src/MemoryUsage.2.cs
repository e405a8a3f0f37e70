/// <summary>
/// Records memory sizes and per-generation collection counts taken before and after an operation,
/// and derives the changes from them. MemUsed is the final reading minus the starting one when a
/// final reading is set, otherwise the after reading minus the starting one. For example, before
/// 1000, after 1500 and final 0 give 500. Only MemBefore and MemUsed carry XML attribute names, and
/// the setters of the derived values keep nothing.
/// </summary>
internal sealed class MemoryUsage
{
    private long memBefore;
    private long memAfter;
    private long memFinal;
    private int gen0Before;
    private int gen0After;
    private int gen1Before;
    private int gen1After;
    private int gen2Before;
    private int gen2After;

    [System.Xml.Serialization.XmlAttribute("MemBefore")]
    public long MemBefore
    {
        get { return memBefore; }
        set { memBefore = value; }
    }

    public long GetMemAfter() => memAfter;

    public void SetMemAfter(long d)
    {
        memAfter = d;
    }

    public long GetMemFinal() => memFinal;

    public void SetMemFinal(long d)
    {
        memFinal = d;
    }

    [System.Xml.Serialization.XmlAttribute("MemUsed")]
    public long MemUsed
    {
        // A final value of exactly 0 counts as not set, so the after reading is used instead.
        get { return GetMemFinal() != 0 ? GetMemFinal() - MemBefore : GetMemAfter() - MemBefore; }
        set { }
    }

    public int GetGen0Before() => gen0Before;

    public void SetGen0Before(int d)
    {
        gen0Before = d;
    }

    public int GetGen0After() => gen0After;

    public void SetGen0After(int d)
    {
        gen0After = d;
    }

    /// <summary>
    /// Each delta is derived from the stored before and after counts, so its setter stores nothing.
    /// </summary>
    public int GetGen0Delta() => GetGen0After() - GetGen0Before();

    public void SetGen0Delta(int d)
    {
    }

    public int GetGen1Before() => gen1Before;

    public void SetGen1Before(int d)
    {
        gen1Before = d;
    }

    public int GetGen1After() => gen1After;

    public void SetGen1After(int d)
    {
        gen1After = d;
    }

    public int GetGen1Delta() => GetGen1After() - GetGen1Before();

    public void SetGen1Delta(int d)
    {
    }

    public int GetGen2Before() => gen2Before;

    public void SetGen2Before(int d)
    {
        gen2Before = d;
    }

    public int GetGen2After() => gen2After;

    public void SetGen2After(int d)
    {
        gen2After = d;
    }

    public int GetGen2Delta() => GetGen2After() - GetGen2Before();

    public void SetGen2Delta(int d)
    {
    }
}
