/*
 * Backs the packer's per-index offsets with one byte per range, zeroed before each bit-width pass
 * the base runs.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ByteBufferedTable : QuantizedPacker {
	private readonly byte[] buffer;

	public ByteBufferedTable(ushort[] ranges, double[] scales) : base(
		ranges, scales){
		this.buffer = new byte[ranges.Length];
	}

	public override void GetBitWidths(){
		for(int index = 0;index < this.buffer.Length;index++)
			this.buffer[index] = 0;
		base.GetBitWidths();
	}

	protected override int GetOffset(int index) => this.buffer[index];

	protected override void SetOffset(int index, byte value){
		this.buffer[index] = value;
	}

	public override void SeekBits(IList<byte> target, int position, int count, int width) {
		// PackBits gets a copy of position, so the caller's value never moves.
		int _ = position;
		this.PackBits(null, target, ref _, count, width);
	}
}
