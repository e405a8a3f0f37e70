/// <summary>
/// Holds mutable coder state: ten scalar registers (low, range, code, bits, mask, shift, total,
/// count, index, state), a 97-slot CodeBlockState array, and two 33-entry tables, freqs and
/// cumFreqs. Each is exposed through get and set methods that assign without checks. GetFreqs and
/// GetCumFreqs return the live arrays, so callers edit them in place. ResetAll zeroes only the ten
/// scalars, leaving slots and both tables untouched. CloneState starts from a memberwise copy. It
/// then gives the clone fresh freqs and cumFreqs arrays copied element by element, plus a slots
/// array from TileCopyHelper.CloneArray.
/// </summary>
internal sealed class CodecState2 : CodecStateBase
{
    private uint low;
    private uint range;
    private uint code;
    private uint bits;
    private uint mask;
    private uint shift;
    private uint total;
    private CodeBlockState[] slots = new CodeBlockState[97];
    private uint count;
    private uint index;
    private uint[] freqs = new uint[33];
    private uint[] cumFreqs = new uint[33];
    private uint state;

    public CodecState2()
    {
    }

    public uint GetLow()
    {
        return this.low;
    }

    public void SetLow(uint value)
    {
        this.low = value;
    }

    public uint GetRange()
    {
        return this.range;
    }

    public void SetRange(uint value)
    {
        this.range = value;
    }

    public uint GetCode()
    {
        return this.code;
    }

    public void SetCode(uint value)
    {
        this.code = value;
    }

    public uint GetBits()
    {
        return this.bits;
    }

    public void SetBits(uint value)
    {
        this.bits = value;
    }

    public uint GetMask()
    {
        return this.mask;
    }

    public void SetMask(uint value)
    {
        this.mask = value;
    }

    public uint GetShift()
    {
        return this.shift;
    }

    public void SetShift(uint value)
    {
        this.shift = value;
    }

    public uint GetTotal()
    {
        return this.total;
    }

    public void SetTotal(uint value)
    {
        this.total = value;
    }

    public CodeBlockState[] GetSlots()
    {
        return this.slots;
    }

    public void SetSlots(CodeBlockState[] value)
    {
        this.slots = value;
    }

    public uint GetCount()
    {
        return this.count;
    }

    public void SetCount(uint value)
    {
        this.count = value;
    }

    public uint GetIndex()
    {
        return this.index;
    }

    public void SetIndex(uint value)
    {
        this.index = value;
    }

    public uint[] GetFreqs()
    {
        return this.freqs;
    }

    public uint[] GetCumFreqs()
    {
        return this.cumFreqs;
    }

    public uint GetState()
    {
        return this.state;
    }

    public void SetState(uint value)
    {
        this.state = value;
    }

    public void ResetAll()
    {
        this.SetMask(0);
        this.SetBits(0);
        this.SetCode(0);
        this.SetLow(0);
        this.SetState(0);
        this.SetCount(0);
        this.SetRange(0);
        this.SetTotal(0);
        this.SetIndex(0);
        this.SetShift(0);
    }

    public object CloneState()
    {
        CodecState2 other = (CodecState2)this.MemberwiseClone();
        int dataTablesLength = this.GetCumFreqs().Length;
        int filterTablesLength = this.GetFreqs().Length;
        other.cumFreqs = new uint[dataTablesLength];
        other.freqs = new uint[filterTablesLength];
        System.Array.Copy(this.GetCumFreqs(), 0, other.GetCumFreqs(), 0, dataTablesLength);
        System.Array.Copy(this.GetFreqs(), 0, other.GetFreqs(), 0, filterTablesLength);
        other.SetSlots(TileCopyHelper.CloneArray(this.GetSlots()));

        return other;
    }
}
