/// <summary>
/// Bundles a set of working values: eight unsigned registers, two ints (shift and phase) and three
/// arrays. They are exposed through paired Get and Set methods with no checks or computation of
/// their own. Callers hold all the logic and choose the order in which the values are updated.
/// </summary>
internal sealed class EntropyCoderState
{
    private uint low;
    private uint range;
    private uint code;
    private uint bottom;
    private uint top;
    private uint span;
    private uint marker;
    private ContextSlot[] contexts;
    private uint count;
    private int shift;
    private uint[] counts;
    private uint[] offsets;
    private int phase;

    /// <summary>
    /// The arrays have fixed sizes: 97 context slots, and 33 entries each for counts and offsets.
    /// Indexes outside those ranges throw IndexOutOfRangeException.
    /// </summary>
    public EntropyCoderState()
    {
        SetContexts(new ContextSlot[97]);
        SetCounts(new uint[33]);
        SetOffsets(new uint[33]);

        // Every slot is reset to default, so primary and secondary both start at zero; counts and
        // offsets start at zero from array allocation.
        for (int i = 0; i < GetContexts().Length; i++)
        {
            GetContexts()[i] = default(ContextSlot);
        }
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

    public uint GetBottom()
    {
        return this.bottom;
    }

    public void SetBottom(uint value)
    {
        this.bottom = value;
    }

    public uint GetTop()
    {
        return this.top;
    }

    public void SetTop(uint value)
    {
        this.top = value;
    }

    public uint GetSpan()
    {
        return this.span;
    }

    public void SetSpan(uint value)
    {
        this.span = value;
    }

    public uint GetMarker()
    {
        return this.marker;
    }

    public void SetMarker(uint value)
    {
        this.marker = value;
    }

    /// <summary>
    /// Returns the stored array itself, so writes through it change this state and are visible to
    /// every other holder of the reference.
    /// </summary>
    public ContextSlot[] GetContexts()
    {
        return this.contexts;
    }

    /// <summary>
    /// Replaces the array without checking its length; code that indexes up to slot 96 needs an
    /// array at least that large.
    /// </summary>
    public void SetContexts(ContextSlot[] value)
    {
        this.contexts = value;
    }

    public uint GetCount()
    {
        return this.count;
    }

    public void SetCount(uint value)
    {
        this.count = value;
    }

    public int GetShift()
    {
        return this.shift;
    }

    public void SetShift(int value)
    {
        this.shift = value;
    }

    public uint[] GetCounts()
    {
        return this.counts;
    }

    public void SetCounts(uint[] value)
    {
        this.counts = value;
    }

    public uint[] GetOffsets()
    {
        return this.offsets;
    }

    public void SetOffsets(uint[] value)
    {
        this.offsets = value;
    }

    public int GetPhase()
    {
        return this.phase;
    }

    public void SetPhase(int value)
    {
        this.phase = value;
    }

    /// <summary>
    /// A mutable struct: change a slot through the array element, as in GetContexts()[i].primary =
    /// v. Copying a slot to a local and editing the copy leaves the array unchanged.
    /// </summary>
    public struct ContextSlot
    {
        public int primary;
        public int secondary;
    }
}
