/*
 * Implements a sponge over the 25-lane Keccak-f[1600] state. Input bytes, and optionally a final
 * field of one to seven bits, collect in buffer and are XORed into the state one rate-sized block
 * at a time. The first read pads the message, marks it finalized and squeezes out output with a
 * permutation before each block, keeping unused output bytes in buffer. The constructor's size
 * sets the rate to 1600 minus twice the size and bitLength to the size. ReadInto and
 * FinishWithPartial end with Flush, which resets everything for a new message of the same size.
 */
using System;

internal class KeccakPermutation : IByteStream, INodeCloner {
	/// <summary>
	/// rateBits is the number of bits absorbed or squeezed per permutation; after InitSponge it is
	/// a positive multiple of 64 below 1600.
	/// </summary>
	protected int rateBits;

	/// <summary>
	/// While absorbing, this counts the bits held in buffer; after finalizing, it counts the bits
	/// of the last squeezed block not yet handed out.
	/// </summary>
	protected int bitPosition;

	protected internal int bitLength;

	protected bool finalized;

	private readonly ulong[] state = new ulong[25];

	/// <summary>
	/// Large enough for one block at the largest rate that Initialize allows: size 128 gives 1344
	/// bits, which is 168 bytes.
	/// </summary>
	protected byte[] buffer = new byte[192];

	/// <summary>
	/// Holds one constant per round, XORed into lane 0 at the end of each of the 24 rounds in
	/// KeccakF1600.
	/// </summary>
	private static readonly ulong[] RoundConstants = new ulong[24]
	{
		1uL,
		32898uL,
		9223372036854808714uL,
		9223372039002292224uL,
		32907uL,
		2147483649uL,
		9223372039002292353uL,
		9223372036854808585uL,
		138uL,
		136uL,
		2147516425uL,
		2147483658uL,
		2147516555uL,
		9223372036854775947uL,
		9223372036854808713uL,
		9223372036854808579uL,
		9223372036854808578uL,
		9223372036854775936uL,
		32778uL,
		9223372039002259466uL,
		9223372039002292353uL,
		9223372036854808704uL,
		2147483649uL,
		9223372039002292232uL
	};

	/// <summary>
	/// Default size 288 gives a rate of 1600 - 576 = 1024 bits (128 bytes, 16 lanes) and 36 bytes
	/// of output per read.
	/// </summary>
	public KeccakPermutation()
		: this(288) {
	}

	public virtual int GetPosition() => bitLength >> 3;

	[System.Runtime.CompilerServices.SpecialName]
	public virtual string GetText() => StringTable2.Lookup(-2077999171) + bitLength;

	public virtual int GetCapacity() => rateBits >> 3;

	public KeccakPermutation(int size) {
		this.Initialize(size);
	}

	/// <summary>
	/// Squeezes bitLength bits into output at offset, then resets through Flush; the return value
	/// is the byte count, for example 32 for size 256.
	/// </summary>
	public virtual int ReadInto(byte[] output, int offset) {
		this.AbsorbBitsFrom(output, offset, (long)bitLength);
		this.Flush();
		return this.GetPosition();
	}

	/// <summary>
	/// The field initializers allocate state and buffer before CopyState fills them, so the copy
	/// carries on with the same message in its own arrays.
	/// </summary>
	public KeccakPermutation(KeccakPermutation source) {
		this.CopyState(source);
	}

	private void CopyState(KeccakPermutation source) {
		Array.Copy((Array)source.state, 0, (Array)this.state, 0, source.state.Length);
		Array.Copy((Array)source.buffer, 0, (Array)this.buffer, 0, source.buffer.Length);
		rateBits = source.rateBits;
		bitPosition = source.bitPosition;
		bitLength = source.bitLength;
		finalized = source.finalized;
	}

	public virtual void WriteChunk(byte[] input, int offset, int length) {
		this.AbsorbBytes(input, offset, length);
	}

	/// <summary>
	/// Absorbs the low partialBits bits of partialByte before finishing the way ReadInto does; 0
	/// skips that step, and any value above 7 throws in AbsorbBitField.
	/// </summary>
	protected virtual int FinishWithPartial(byte[] output, int offset, byte partialByte, int partialBits) {
		if (partialBits > 0) {
			this.AbsorbBitField((int)partialByte, partialBits);
		}
		this.AbsorbBitsFrom(output, offset, (long)bitLength);
		this.Flush();
		return this.GetPosition();
	}

	public virtual void WriteByte(byte value) {
		this.AbsorbByte(value);
	}

	public virtual void Flush() {
		this.Initialize(bitLength);
	}

	private void Initialize(int size) {
		switch (size) {
		case 128:
		case 224:
		case 256:
		case 288:
		case 384:
		case 512:
			// Sizes outside the six listed throw. For size 256 the rate is 1600 - 512 = 1088 bits,
			// which is 17 lanes.
			this.InitSponge(1600 - (size << 1));
			break;
		default:
			throw new ArgumentException(StringTable2.Lookup(-2077999185), StringTable2.Lookup(-2077999119));
		}
	}

	private void InitSponge(int rate) {
		// The rate must cover whole 64-bit lanes and leave some capacity; all six sizes that
		// Initialize accepts pass this check.
		if (rate <= 0 || rate >= 1600 || (rate & 0x3F) != 0) {
			throw new InvalidOperationException(StringTable2.Lookup(-2077999122));
		}
		rateBits = rate;
		Array.Clear((Array)state, 0, state.Length);
		ByteArrayHelper.Fill(buffer, (byte)0);
		bitPosition = 0;
		finalized = false;
		// Subtraction binds tighter than the shift, so this is (1600 - rate) >> 1: half the
		// capacity, which equals the size given to Initialize.
		bitLength = 1600 - rate >> 1;
	}

	protected void AbsorbByte(byte value) {
		// Byte input needs a byte-aligned position, so after AbsorbBitField only padding can
		// follow; after finalizing, no input is accepted until Flush.
		if ((bitPosition & 7) != 0) {
			throw new InvalidOperationException(StringTable2.Lookup(-2077999595));
		}
		if (finalized) {
			throw new InvalidOperationException(StringTable2.Lookup(-2078000795));
		}
		buffer[bitPosition >> 3] = value;
		if ((bitPosition += 8) == rateBits) {
			this.AbsorbBlock(buffer, 0);
			bitPosition = 0;
		}
	}

	protected void AbsorbBytes(byte[] input, int offset, int length) {
		if ((bitPosition & 7) != 0) {
			throw new InvalidOperationException(StringTable2.Lookup(-2077999595));
		}
		if (finalized) {
			throw new InvalidOperationException(StringTable2.Lookup(-2078000795));
		}
		int bytesInBuffer = bitPosition >> 3;
		int rateBytes = rateBits >> 3;
		int available = rateBytes - bytesInBuffer;
		// The test is strictly less than, so input that exactly fills the buffer takes the block
		// path below and leaves remaining at 0.
		if (length < available) {
			Array.Copy((Array)input, offset, (Array)buffer, bytesInBuffer, length);
			bitPosition += length << 3;
			return;
		}
		// With a 136-byte rate, 100 bytes buffered and 300 new bytes: 36 bytes complete the
		// buffer, one 136-byte block is absorbed straight from input, and the last 128 bytes are
		// buffered, giving bitPosition 1024.
		int consumed = 0;
		if (bytesInBuffer > 0) {
			Array.Copy((Array)input, offset, (Array)buffer, bytesInBuffer, available);
			consumed += available;
			this.AbsorbBlock(buffer, 0);
		}
		while (length - consumed >= rateBytes) {
			this.AbsorbBlock(input, offset + consumed);
			consumed += rateBytes;
		}
		int remaining = length - consumed;
		Array.Copy((Array)input, offset + consumed, (Array)buffer, 0, remaining);
		bitPosition = remaining << 3;
	}

	protected void AbsorbBitField(int data, int bits) {
		if (bits < 1 || bits > 7) {
			throw new ArgumentException(StringTable2.Lookup(-2077999577), StringTable2.Lookup(-2077999547));
		}
		if ((bitPosition & 7) != 0) {
			throw new InvalidOperationException(StringTable2.Lookup(-2077999595));
		}
		if (finalized) {
			throw new InvalidOperationException(StringTable2.Lookup(-2078000795));
		}
		int mask = (1 << bits) - 1;
		// Keeps only the low bits and writes a fresh byte at an aligned position. For bits 3 and
		// data 0b101, the byte is 0b101; PadAndFinish then sets bit 3, giving 0b1101.
		buffer[bitPosition >> 3] = (byte)(data & mask);
		bitPosition += bits;
	}

	private void PadAndFinish() {
		buffer[bitPosition >> 3] |= (byte)(1 << (bitPosition & 7));
		bitPosition++;
		// The buffer is full only when the message ended one bit short of the rate. That block is
		// absorbed, and the closing bit below lands in the new, otherwise empty block.
		if (bitPosition == rateBits) {
			this.AbsorbBlock(buffer, 0);
		} else {
			int fullLanes = bitPosition >> 6;
			int partialBits = bitPosition & 0x3F;
			int byteOffset = 0;
			for (int i = 0; i < fullLanes; i++) {
				state[i] ^= EndianBitConverter.ReadUInt64LittleEndianAt(buffer, byteOffset);
				byteOffset += 8;
			}
			if (partialBits > 0) {
				// The mask keeps stale bytes that earlier blocks left in buffer out of the state.
				ulong mask = (1uL << partialBits) - 1;
				state[fullLanes] ^= EndianBitConverter.ReadUInt64LittleEndianAt(buffer, byteOffset) & mask;
			}
		}
		// This is the closing padding bit, bit 63 of the lane that holds the last rate bit. No
		// permutation follows here, because squeezing permutes before its first output.
		state[rateBits - 1 >> 6] ^= 9223372036854775808uL;
		bitPosition = 0;
		finalized = true;
	}

	protected void AbsorbBitsFrom(byte[] output, int offset, long bitCount) {
		if ((bitCount & 7) != 0) {
			throw new InvalidOperationException(StringTable2.Lookup(-2077999502));
		}
		if (!finalized) {
			this.PadAndFinish();
		} else if (bitPosition > 0) {
			int available = bitPosition;
			// Unread bytes sit at the end of the last squeezed block, starting at (rateBits -
			// bitPosition) / 8; for rate 1088 with 832 bits left, that is byte 32.
			int start = rateBits - bitPosition >> 3;
			if (bitCount <= available) {
				Array.Copy((Array)buffer, start, (Array)output, offset, (int)bitCount >> 3);
				bitPosition -= (int)bitCount;
				return;
			}
			Array.Copy((Array)buffer, start, (Array)output, offset, available >> 3);
			offset += available >> 3;
			bitCount -= available;
			bitPosition = 0;
		}
		// Whole blocks go straight from the state to output, each one preceded by a permutation.
		while (bitCount >= rateBits) {
			KeccakF1600(state);
			EndianBitConverter.WriteUInt64RangeLittleEndian(state, 0, rateBits >> 6, output, offset);
			offset += rateBits >> 3;
			bitCount -= rateBits;
		}
		if (bitCount > 0) {
			KeccakF1600(state);
			EndianBitConverter.WriteUInt64RangeLittleEndian(state, 0, rateBits >> 6, buffer, 0);
			Array.Copy((Array)buffer, 0, (Array)output, offset, (int)bitCount >> 3);
			// The rest of this block stays in buffer for a later call; for example, taking 256 of
			// 1088 bits leaves bitPosition at 832.
			bitPosition = rateBits - (int)bitCount;
		}
	}

	private void AbsorbBlock(byte[] input, int offset) {
		int lanes = rateBits >> 6;
		for (int i = 0; i < lanes; i++) {
			state[i] ^= EndianBitConverter.ReadUInt64LittleEndianAt(input, offset);
			offset += 8;
		}
		KeccakF1600(state);
	}

	/// <summary>
	/// Runs 24 rounds on the locals a0 to a24, where lane x + 5y is stored in a(x + 5y), and writes
	/// them back to lanes once at the end.
	/// </summary>
	internal static void KeccakF1600(ulong[] lanes) {
		ulong a0 = lanes[0];
		ulong a1 = lanes[1];
		ulong a2 = lanes[2];
		ulong a3 = lanes[3];
		ulong a4 = lanes[4];
		ulong a5 = lanes[5];
		ulong a6 = lanes[6];
		ulong a7 = lanes[7];
		ulong a8 = lanes[8];
		ulong a9 = lanes[9];
		ulong a10 = lanes[10];
		ulong a11 = lanes[11];
		ulong a12 = lanes[12];
		ulong a13 = lanes[13];
		ulong a14 = lanes[14];
		ulong a15 = lanes[15];
		ulong a16 = lanes[16];
		ulong a17 = lanes[17];
		ulong a18 = lanes[18];
		ulong a19 = lanes[19];
		ulong a20 = lanes[20];
		ulong a21 = lanes[21];
		ulong a22 = lanes[22];
		ulong a23 = lanes[23];
		ulong a24 = lanes[24];
		for (int round = 0; round < 24; round++) {
			// Computes the column parities; each lane is then XORed with the parity of the column
			// to its left and the parity of the column to its right rotated by one.
			ulong c0 = a0 ^ a5 ^ a10 ^ a15 ^ a20;
			ulong c1 = a1 ^ a6 ^ a11 ^ a16 ^ a21;
			ulong c2 = a2 ^ a7 ^ a12 ^ a17 ^ a22;
			ulong c3 = a3 ^ a8 ^ a13 ^ a18 ^ a23;
			ulong c4 = a4 ^ a9 ^ a14 ^ a19 ^ a24;
			ulong d0 = LongByteSwapper.RotateLeft(c1, 1) ^ c4;
			ulong d1 = LongByteSwapper.RotateLeft(c2, 1) ^ c0;
			ulong d2 = LongByteSwapper.RotateLeft(c3, 1) ^ c1;
			ulong d3 = LongByteSwapper.RotateLeft(c4, 1) ^ c2;
			ulong d4 = LongByteSwapper.RotateLeft(c0, 1) ^ c3;
			a0 ^= d0;
			a5 ^= d0;
			a10 ^= d0;
			a15 ^= d0;
			a20 ^= d0;
			a1 ^= d1;
			a6 ^= d1;
			a11 ^= d1;
			a16 ^= d1;
			a21 ^= d1;
			a2 ^= d2;
			a7 ^= d2;
			a12 ^= d2;
			a17 ^= d2;
			a22 ^= d2;
			a3 ^= d3;
			a8 ^= d3;
			a13 ^= d3;
			a18 ^= d3;
			a23 ^= d3;
			a4 ^= d4;
			a9 ^= d4;
			a14 ^= d4;
			a19 ^= d4;
			a24 ^= d4;
			// Rotations and lane moves form one chain: each line reads a lane before it is
			// overwritten, and saved carries a1 through to a10 to close the loop, so reordering
			// these lines breaks it.
			ulong saved = LongByteSwapper.RotateLeft(a1, 1);
			a1 = LongByteSwapper.RotateLeft(a6, 44);
			a6 = LongByteSwapper.RotateLeft(a9, 20);
			a9 = LongByteSwapper.RotateLeft(a22, 61);
			a22 = LongByteSwapper.RotateLeft(a14, 39);
			a14 = LongByteSwapper.RotateLeft(a20, 18);
			a20 = LongByteSwapper.RotateLeft(a2, 62);
			a2 = LongByteSwapper.RotateLeft(a12, 43);
			a12 = LongByteSwapper.RotateLeft(a13, 25);
			a13 = LongByteSwapper.RotateLeft(a19, 8);
			a19 = LongByteSwapper.RotateLeft(a23, 56);
			a23 = LongByteSwapper.RotateLeft(a15, 41);
			a15 = LongByteSwapper.RotateLeft(a4, 27);
			a4 = LongByteSwapper.RotateLeft(a24, 14);
			a24 = LongByteSwapper.RotateLeft(a21, 2);
			a21 = LongByteSwapper.RotateLeft(a8, 55);
			a8 = LongByteSwapper.RotateLeft(a16, 45);
			a16 = LongByteSwapper.RotateLeft(a5, 36);
			a5 = LongByteSwapper.RotateLeft(a3, 28);
			a3 = LongByteSwapper.RotateLeft(a18, 21);
			a18 = LongByteSwapper.RotateLeft(a17, 15);
			a17 = LongByteSwapper.RotateLeft(a11, 10);
			a11 = LongByteSwapper.RotateLeft(a7, 6);
			a7 = LongByteSwapper.RotateLeft(a10, 3);
			a10 = saved;
			// Row step: t0 and t1 hold the new first two lanes of each row, because the old a0 and
			// a1 are still needed for the last two updates.
			ulong t0 = a0 ^ (~a1 & a2);
			ulong t1 = a1 ^ (~a2 & a3);
			a2 ^= ~a3 & a4;
			a3 ^= ~a4 & a0;
			a4 ^= ~a0 & a1;
			a0 = t0;
			a1 = t1;
			t0 = a5 ^ (~a6 & a7);
			t1 = a6 ^ (~a7 & a8);
			a7 ^= ~a8 & a9;
			a8 ^= ~a9 & a5;
			a9 ^= ~a5 & a6;
			a5 = t0;
			a6 = t1;
			t0 = a10 ^ (~a11 & a12);
			t1 = a11 ^ (~a12 & a13);
			a12 ^= ~a13 & a14;
			a13 ^= ~a14 & a10;
			a14 ^= ~a10 & a11;
			a10 = t0;
			a11 = t1;
			t0 = a15 ^ (~a16 & a17);
			t1 = a16 ^ (~a17 & a18);
			a17 ^= ~a18 & a19;
			a18 ^= ~a19 & a15;
			a19 ^= ~a15 & a16;
			a15 = t0;
			a16 = t1;
			t0 = a20 ^ (~a21 & a22);
			t1 = a21 ^ (~a22 & a23);
			a22 ^= ~a23 & a24;
			a23 ^= ~a24 & a20;
			a24 ^= ~a20 & a21;
			a20 = t0;
			a21 = t1;
			a0 ^= RoundConstants[round];
		}
		lanes[0] = a0;
		lanes[1] = a1;
		lanes[2] = a2;
		lanes[3] = a3;
		lanes[4] = a4;
		lanes[5] = a5;
		lanes[6] = a6;
		lanes[7] = a7;
		lanes[8] = a8;
		lanes[9] = a9;
		lanes[10] = a10;
		lanes[11] = a11;
		lanes[12] = a12;
		lanes[13] = a13;
		lanes[14] = a14;
		lanes[15] = a15;
		lanes[16] = a16;
		lanes[17] = a17;
		lanes[18] = a18;
		lanes[19] = a19;
		lanes[20] = a20;
		lanes[21] = a21;
		lanes[22] = a22;
		lanes[23] = a23;
		lanes[24] = a24;
	}

	public virtual INodeCloner Copy() => new KeccakPermutation(this);

	/// <summary>
	/// Casts other to KeccakPermutation, so any other INodeCloner type throws InvalidCastException.
	/// </summary>
	public virtual void CopyFrom(INodeCloner other) {
		this.CopyState((KeccakPermutation)other);
	}
}
