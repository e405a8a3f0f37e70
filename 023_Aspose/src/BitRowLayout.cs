/// <summary>
/// Derives leading and trailing byte counts from the bit count of the pair's first endpoint, and
/// writes segments right-aligned into zero-filled slots of the trailing size. Configure must run
/// first, since every other member reads what it sets.
/// </summary>
internal sealed class BitRowLayout {
	private EndpointPair pair;
	private int bitCount;
	private int leadingBytes;
	private int trailingBytes;

	public BitRowLayout(){
	}

	public void Configure(bool reversed, EndpointPair value){
		pair = value;
		bitCount = pair.GetFirst().ixo();
		this.SetLeadingBytes(ComputeLeadingBytes(bitCount, reversed));
		this.SetTrailingBytes(ComputeTrailingBytes(bitCount, reversed));
	}

	public int LeadingBytes(){
		return leadingBytes;
	}

	private void SetLeadingBytes(int value){
		leadingBytes = value;
	}

	public int TrailingBytes(){
		return trailingBytes;
	}

	private void SetTrailingBytes(int value){
		trailingBytes = value;
	}

	/// <summary>
	/// Non-reversed gives ceil(bits/8) leading bytes and one less trailing, and reversed swaps
	/// them: 12 bits gives 2 and 1, or 1 and 2.
	/// </summary>
	private static int ComputeLeadingBytes(int bits, bool reversed){
		if(reversed)
			return (bits - 1) / 8;
		return (bits + 7) / 8;
	}

	private static int ComputeTrailingBytes(int bits, bool reversed){
		if(reversed)
			return (bits + 7) / 8;
		return (bits - 1) / 8;
	}

	public ByteSegment CreateSegment(byte[] data, int offset, int length){
		return new ByteSegment(1, data, offset, length);
	}

	public int WritePadded(ByteSegment segment, byte[] buffer, int offset){
		int
			padding = this.TrailingBytes() - segment.t();

		// Padding goes negative, and Array.Clear throws, if segment.t() exceeds TrailingBytes.
		System.Array.Clear(buffer, offset, padding);
		offset = offset + padding;
		segment.d(buffer, offset);
		return this.TrailingBytes();
	}

	public ByteSegment BindSource(ByteSegment segment){
		return segment.d(pair.GetSecond(), pair.GetFirst());
	}
}
