/// <summary>
/// Holds the state values of a coder together with its entry table.
/// </summary>
internal sealed class HashTable
{
    /// <summary>
    /// All state values start at zero; nothing here sets them, so callers must set low, high, range
    /// and code before use.
    /// </summary>
    private uint _low;
    private uint _high;
    private uint _range;
    private uint _code;
    private uint _bitCount;
    private uint _state;
    private uint _position;
    private HashEntry[] _entries;
    private uint _mask;
    private int _shift;
    private uint[] _weights;
    private uint[] _frequencies;
    private int _pending;

    /// <summary>
    /// Initializes a new instance of the <see cref="HashTable" /> class.
    /// </summary>
    public HashTable()
    {
        // The entry table has 97 slots and the weight and frequency tables 33 each; every slot is
        // filled with a HashEntry here, so callers never see an unset array.
        this.SetEntries(new HashEntry[97]);
        this.SetWeights(new uint[33]);
        this.SetFrequencies(new uint[33]);

        // The loop reads the array back through GetEntries, so a later SetEntries replaces it
        // wholesale and these defaults are lost.
        for (int i = 0; i < this.GetEntries().Length; i++)
        {
            this.GetEntries()[i] = new HashEntry();
        }
    }

    /// <summary>
    /// Gets the low value.
    /// </summary>
    public uint GetLow() { return this._low; }

    /// <summary>
    /// Sets the low value.
    /// </summary>
    public void SetLow(uint value) { this._low = value; }

    /// <summary>
    /// Gets the high value.
    /// </summary>
    public uint GetHigh() { return this._high; }

    /// <summary>
    /// Sets the high value.
    /// </summary>
    public void SetHigh(uint value) { this._high = value; }

    /// <summary>
    /// Gets the range.
    /// </summary>
    public uint GetRange() { return this._range; }

    /// <summary>
    /// Sets the range.
    /// </summary>
    public void SetRange(uint value) { this._range = value; }

    /// <summary>
    /// Gets the code.
    /// </summary>
    public uint GetCode() { return this._code; }

    /// <summary>
    /// Sets the code.
    /// </summary>
    public void SetCode(uint value) { this._code = value; }

    /// <summary>
    /// Gets the bit count.
    /// </summary>
    public uint GetBitCount() { return this._bitCount; }

    /// <summary>
    /// Sets the bit count.
    /// </summary>
    public void SetBitCount(uint value) { this._bitCount = value; }

    /// <summary>
    /// Gets the state.
    /// </summary>
    public uint GetState() { return this._state; }

    /// <summary>
    /// Sets the state.
    /// </summary>
    public void SetState(uint value) { this._state = value; }

    /// <summary>
    /// Gets the position.
    /// </summary>
    public uint GetPosition() { return this._position; }

    /// <summary>
    /// Sets the position.
    /// </summary>
    public void SetPosition(uint value) { this._position = value; }

    /// <summary>
    /// Gets the entries.
    /// </summary>
    public HashEntry[] GetEntries() { return this._entries; }

    /// <summary>
    /// Sets the entries.
    /// </summary>
    public void SetEntries(HashEntry[] value) { this._entries = value; }

    /// <summary>
    /// Gets the mask.
    /// </summary>
    public uint GetMask() { return this._mask; }

    /// <summary>
    /// Sets the mask.
    /// </summary>
    public void SetMask(uint value) { this._mask = value; }

    /// <summary>
    /// Gets the shift.
    /// </summary>
    public int GetShift() { return this._shift; }

    /// <summary>
    /// Sets the shift.
    /// </summary>
    public void SetShift(int value) { this._shift = value; }

    /// <summary>
    /// Gets the weights.
    /// </summary>
    public uint[] GetWeights() { return this._weights; }

    /// <summary>
    /// Sets the weights.
    /// </summary>
    public void SetWeights(uint[] value) { this._weights = value; }

    /// <summary>
    /// Gets the frequencies.
    /// </summary>
    public uint[] GetFrequencies() { return this._frequencies; }

    /// <summary>
    /// Sets the frequencies.
    /// </summary>
    public void SetFrequencies(uint[] value) { this._frequencies = value; }

    /// <summary>
    /// Gets the pending count.
    /// </summary>
    public int GetPending() { return this._pending; }

    /// <summary>
    /// Sets the pending count.
    /// </summary>
    public void SetPending(int value) { this._pending = value; }

    /// <summary>
    /// A start and end pair.
    /// </summary>
    public struct HashEntry
    {
        /// <summary>
        /// The start.
        /// </summary>
        public int Start;
        /// <summary>
        /// The end.
        /// </summary>
        public int End;
    }
}
