/// <summary>
/// Stores a header record as plain fields plus two packed values, each split into 4-bit halves with
/// shifts and masks. The constructor writes the halves of packedByte through SetPackedHigh and
/// SetPackedLow, and the halves of packedValue through SetHighNibble and SetLowNibble. The
/// high-half setters OR the shifted value into the current bits, and the low-half setters keep the
/// upper four bits. Starting from zero, high 3 and low 7 therefore give 0x37. GetLowFlag and
/// SetStartByte read and write the low half of packedByte under other names.
/// </summary>
internal sealed class LayerBlendHeader
{
    public int Mode;
    public byte packedByte;

    public LayerBlendHeader()
    {
        
    }

    public LayerBlendHeader(byte kind, byte packedHigh, byte packedLow, byte flag, byte highNibble, byte lowNibble)
    {
        this.kind = kind;
        SetPackedHigh(packedHigh);
        SetPackedLow(packedLow);
        this.flag = flag;
        SetHighNibble(highNibble);
        SetLowNibble(lowNibble);
    }

    private int packedValue;
    private int position;
    private byte kind;
    private int offset;
    private int length;
    private int start;
    private int end;
    private int extent;
    private byte flag;
    private int tag;
    private int index;
    private int total;
    private IByteTransformer payload;

    public byte GetLowNibble()
    {
		// Example: a packedValue of 0x5A gives a low nibble of 0xA here and a high nibble of 0x5
		// from GetHighNibble.
		return (byte)((GetPackedValue() >> 0) & 0xF);
	}

	public void SetLowNibble(byte value)
	{
		// Keeps bits 4 to 7 of packedValue and ORs in value. The result is cut to one byte, so any
		// bits of packedValue above bit 7 are dropped.
		SetPackedValue((int)(byte)((GetPackedValue() & 0xF0) | value));
	}

    public byte GetHighNibble()
    {
		return (byte)(GetPackedValue() >> 4);
	}

	public void SetHighNibble(byte value)
	{
		// The byte cast drops bits above bit 7. For example, value 0x1 on a packedValue of 0x0A
		// gives 0x1A.
		SetPackedValue((int)(byte)(GetPackedValue() | (value << 4)));
	}

    public int GetPackedValue() { return packedValue; }

    public void SetPackedValue(int value) { packedValue = value; }

    public byte GetPackedHigh()
    {
		return (byte)(packedByte >> 4);
	}

	public void SetPackedHigh(byte value)
	{
		packedByte = (byte)(packedByte | (value << 4));
	}

    public int GetPosition() { return position; }

    public void SetPosition(int value) { position = value; }

    public byte GetKind() { return kind; }

    public void SetKind(byte value) { kind = value; }

    public int GetOffset() { return offset; }

    public void SetOffset(int value) { offset = value; }

    public int GetLength() { return length; }

    public void SetLength(int value) { length = value; }

    public int GetStart() { return start; }

    public void SetStart(int value) { start = value; }

    public int GetEnd() { return end; }

    public void SetEnd(int value) { end = value; }

    public byte GetLowFlag()
    {
		return GetPackedLow();
	}

	public void SetStartByte(byte value)
	{
		SetPackedLow(value);
	}

    public int GetExtent() { return extent; }

    public void SetExtent(int value) { extent = value; }

    public byte GetFlag() { return flag; }

    public void SetFlag(byte value) { flag = value; }

    public byte GetPackedLow()
    {
		return (byte)(packedByte & 0xF);
	}

	public void SetPackedLow(byte value)
	{
		packedByte = (byte)((packedByte & 0xF0) | value);
	}

    public int GetTag() { return tag; }

    public void SetTag(int value) { tag = value; }

    public int GetIndex() { return index; }

    public void SetIndex(int value) { index = value; }

    public int GetTotal() { return total; }

    public void SetTotal(int value) { total = value; }

    public IByteTransformer GetPayload() { return payload; }

    public void SetPayload(IByteTransformer value) { payload = value; }
}
