/// <summary>
/// Token in an LZ-style stream, tagged by kind. Kind 0 is a direct value from the long constructor,
/// truncated to int. Kind 1 is a single int such as a cache index. Kind 2 is a back-reference whose
/// value is the distance and whose count is the length. Kinds 0 and 1 always have count 1.
/// GetRawValue and GetOffset both go through the virtual GetValue. GetByte(1) on 0x11223344 gives
/// 0x33.
/// </summary>
internal class LzToken
{
    private readonly byte kind;
    private readonly short count;
    private int value;
    public LzToken(int value, short count)
    {
        this.kind = 2;
        this.value = value;
        this.count = count;
    }
    public LzToken(int value)
    {
        this.kind = 1;
        this.value = value;
        this.count = (short)1;
    }
    public LzToken(long value)
    {
        this.kind = 0;
        this.value = (int)value;
        this.count = (short)1;
    }
    protected LzToken(byte kind, short count, int value)
    {
        this.kind = kind;
        this.count = count;
        this.value = value;
    }
    public byte GetKind()
    {
        return this.kind;
    }
    public short GetCount()
    {
        return this.count;
    }
    public virtual int GetValue()
    {
        return this.value;
    }
    public virtual void SetValue(int value)
    {
        this.value = value;
    }
    public int GetRawValue()
    {
        return this.GetValue();
    }
    public int GetOffset()
    {
        return this.GetValue();
    }
    public bool IsLiteral()
    {
        return this.kind == 1;
    }
    public bool IsRun()
    {
        return this.kind == 2;
    }
    public bool IsDirectValue()
    {
        return this.kind == 0;
    }
    public int GetByte(int index)
    {
        return (this.GetValue() >> (index * 8)) & 0xFF;
    }
}
