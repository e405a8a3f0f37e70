/*
 * Implements a Salsa20-style stream cipher. A 16-word state holds constants, key, IV and a 64-bit
 * block counter, and ApplyRounds turns it into a 64-byte keystream block that is XORed with the
 * data. SetOptions loads key and IV through SetupKey, then calls Reset, and must run before
 * DecodeBlock, which refuses to work uninitialized. DecodeByte and DecodeBlock share
 * keystreamPosition, so single bytes and blocks can be mixed and continue the same keystream. A
 * separate 96-bit byte counter limits the total output.
 */
using ZenbeMex;
using System;

internal class CipherBase3 : IDecoder
{
	/// <summary>
	/// Twenty rounds; GetName leaves out the round count only for this value.
	/// </summary>
	public static readonly int DefaultRounds = 20;

	protected int rounds;

	internal int keystreamPosition;

	internal bool initialized;

	private uint counterLow;

	private uint counterMid;

	private uint counterHigh;

	internal uint[] state = new uint[16];

	internal uint[] outputBlock = new uint[16];

	internal byte[] keystream = new byte[64];

	/// <summary>
	/// Eight words read little-endian from a looked-up ASCII string; the first four serve 16-byte
	/// keys and the last four serve 32-byte keys.
	/// </summary>
	private static readonly uint[] Constants = EndianBitConverter.ReadUInt32ArrayLittleEndianAlloc(TextConverter.StringToAsciiBytes(StringTable2.Lookup(-2077762902)), 0, 8);

	public CipherBase3()
		: this(DefaultRounds)
	{
	}

	public CipherBase3(int rounds)
	{
		// Rounds must be positive and even because ApplyRounds performs them two at a time, a
		// column pass and a row pass per loop.
		if (rounds <= 0 || (rounds & 1) != 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077762919));
		}
		this.rounds = rounds;
	}

	internal static void CopyConstants(int keyLength, uint[] target, int offset)
	{
		// The index is 0 for a 16-byte key and 4 for a 32-byte key, selecting one of the two
		// four-word constant sets.
		int index = (keyLength - 16) / 4;
		target[offset] = Constants[index];
		target[offset + 1] = Constants[index + 1];
		target[offset + 2] = Constants[index + 2];
		target[offset + 3] = Constants[index + 3];
	}

	public virtual void SetOptions(bool forEncryption, ICipherParameters parameters)
	{
		if (!(parameters is ByteWrapper2 wrapper))
		{
			throw new ArgumentException(GetName() + StringTable2.Lookup(-2077762877), StringTable2.Lookup(-2077762840));
		}
		// The wrapper's bytes are the IV, and its length must equal GetKeySize.
		byte[] iv = wrapper.ToArray();
		int size;
		if (iv == null || iv.Length != GetKeySize())
		{
			string name = GetName();
			string message = StringTable2.Lookup(-2078001212);
			size = GetKeySize();
			throw new ArgumentException(name + message + size + StringTable2.Lookup(-2078001181));
		}
		ICipherParameters inner = wrapper.GetInner();
		// With no inner key the key already in state is kept and only the IV changes, which is
		// allowed only once a key has been set.
		if (inner == null)
		{
			if (!initialized)
			{
				throw new InvalidOperationException(GetName() + StringTable2.Lookup(-2077762843));
			}
			SetupKey(null, iv);
		}
		else
		{
			if (!(inner is KeyParameter keyParameter))
			{
				throw new ArgumentException(GetName() + StringTable2.Lookup(-2077762272));
			}
			SetupKey(keyParameter.GetKey(), iv);
		}
		// Reset comes after setup so the next output starts at keystream byte 0, with the block
		// counter and byte counter at zero.
		Reset();
		initialized = true;
	}

	protected virtual int GetKeySize()
	{
		// The required IV length in bytes; the IV fills state words 6 and 7.
		return 8;
	}

	public virtual string GetName()
	{
		string name = StringTable2.Lookup(-2077762145);
		if (rounds != DefaultRounds)
		{
			name = name + StringTable2.Lookup(-2076934812) + rounds;
		}
		return name;
	}

	public virtual byte DecodeByte(byte input)
	{
		// The byte is counted first, and the call throws once the total reaches the limit tested
		// in AdvanceCounter.
		if (AdvanceCounter())
		{
			throw new ProcessingException6(StringTable2.Lookup(-2077762167));
		}
		// Position 0 means the previous block is used up or none exists yet, so a new block is
		// made and the block counter advanced afterwards; the first block after Reset therefore
		// uses counter 0.
		if (keystreamPosition == 0)
		{
			GenerateKeystream(keystream);
			IncrementBlockCounter();
		}
		byte result = (byte)(keystream[keystreamPosition] ^ input);
		// Masking with 0x3F wraps 63 back to 0, so the call after byte 63 generates a new block.
		keystreamPosition = (keystreamPosition + 1) & 0x3F;
		return result;
	}

	protected virtual void IncrementBlockCounter()
	{
		// State words 8 and 9 form a 64-bit counter with the low word first; the high word is
		// bumped when the low word wraps to 0.
		if (++state[8] == 0)
		{
			state[9]++;
		}
	}

	public virtual void DecodeBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
	{
		if (!initialized)
		{
			throw new InvalidOperationException(GetName() + StringTable2.Lookup(-2078004800));
		}
		ArgumentChecks.CheckInputBuffer(input, inputOffset, length, StringTable2.Lookup(-2076846701));
		ArgumentChecks.CheckOutputBuffer(output, outputOffset, length, StringTable2.Lookup(-2076847580));
		// The whole length is added to the byte counter before any output is written, so a call
		// over the limit fails without touching output.
		if (AddToCounter((uint)length))
		{
			throw new ProcessingException6(StringTable2.Lookup(-2077762143));
		}
		for (int i = 0; i < length; i++)
		{
			if (keystreamPosition == 0)
			{
				GenerateKeystream(keystream);
				IncrementBlockCounter();
			}
			output[i + outputOffset] = (byte)(keystream[keystreamPosition] ^ input[i + inputOffset]);
			keystreamPosition = (keystreamPosition + 1) & 0x3F;
		}
	}

	public virtual void Reset()
	{
		keystreamPosition = 0;
		ZeroCounters();
		ClearBlockCounter();
	}

	protected virtual void ClearBlockCounter()
	{
		state[8] = (state[9] = 0u);
	}

	protected virtual void SetupKey(byte[] key, byte[] iv)
	{
		// A null key leaves the key and constant words already in state and only reloads the IV.
		if (key != null)
		{
			if (key.Length != 16 && key.Length != 32)
			{
				throw new ArgumentException(GetName() + StringTable2.Lookup(-2078005030));
			}
			int index = (key.Length - 16) / 4;
			state[0] = Constants[index];
			state[5] = Constants[index + 1];
			state[10] = Constants[index + 2];
			state[15] = Constants[index + 3];
			// For a 16-byte key both reads start at offset 0, so words 11 to 14 repeat words 1 to
			// 4; a 32-byte key fills them from bytes 0 to 15 and 16 to 31.
			EndianBitConverter.ReadUInt32RangeLittleEndian(key, 0, state, 1, 4);
			EndianBitConverter.ReadUInt32RangeLittleEndian(key, key.Length - 16, state, 11, 4);
		}
		// The 8-byte IV goes to words 6 and 7; words 8 and 9, the block counter, are left to
		// Reset.
		EndianBitConverter.ReadUInt32RangeLittleEndian(iv, 0, state, 6, 2);
	}

	protected virtual void GenerateKeystream(byte[] output)
	{
		ApplyRounds(rounds, state, outputBlock);
		// Writes the 16 output words little-endian into the 64-byte keystream buffer.
		EndianBitConverter.WriteUInt32ArrayLittleEndian(outputBlock, output, 0);
	}

	internal static void ApplyRounds(int rounds, uint[] input, uint[] output)
	{
		if (input.Length < 16)
		{
			throw new ArgumentException();
		}
		if (output.Length < 16)
		{
			throw new ArgumentException();
		}
		if (rounds % 2 != 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077762065));
		}
		uint x0 = input[0];
		uint x1 = input[1];
		uint x2 = input[2];
		uint x3 = input[3];
		uint x4 = input[4];
		uint x5 = input[5];
		uint x6 = input[6];
		uint x7 = input[7];
		uint x8 = input[8];
		uint x9 = input[9];
		uint x10 = input[10];
		uint x11 = input[11];
		uint x12 = input[12];
		uint x13 = input[13];
		uint x14 = input[14];
		uint x15 = input[15];
		// Each iteration is two rounds: four quarter rounds on the columns, then four on the rows.
		for (int remaining = rounds; remaining > 0; remaining -= 2)
		{
			QuarterRound(ref x0, ref x4, ref x8, ref x12);
			QuarterRound(ref x5, ref x9, ref x13, ref x1);
			QuarterRound(ref x10, ref x14, ref x2, ref x6);
			QuarterRound(ref x15, ref x3, ref x7, ref x11);
			QuarterRound(ref x0, ref x1, ref x2, ref x3);
			QuarterRound(ref x5, ref x6, ref x7, ref x4);
			QuarterRound(ref x10, ref x11, ref x8, ref x9);
			QuarterRound(ref x15, ref x12, ref x13, ref x14);
		}
		// The output block is each mixed word plus its original input word, with uint wraparound.
		output[0] = x0 + input[0];
		output[1] = x1 + input[1];
		output[2] = x2 + input[2];
		output[3] = x3 + input[3];
		output[4] = x4 + input[4];
		output[5] = x5 + input[5];
		output[6] = x6 + input[6];
		output[7] = x7 + input[7];
		output[8] = x8 + input[8];
		output[9] = x9 + input[9];
		output[10] = x10 + input[10];
		output[11] = x11 + input[11];
		output[12] = x12 + input[12];
		output[13] = x13 + input[13];
		output[14] = x14 + input[14];
		output[15] = x15 + input[15];
	}

	internal void ZeroCounters()
	{
		counterLow = 0u;
		counterMid = 0u;
		counterHigh = 0u;
	}

	/// <summary>
	/// Adds one to the 96-bit byte counter and returns true once counterHigh holds a value with bit
	/// 0x20 set, which first happens after 32 x 2^64 = 2^69 bytes.
	/// </summary>
	internal bool AdvanceCounter()
	{
		if ((counterLow += 1u) == 0)
		{
			if ((counterMid += 1u) == 0)
			{
				return (++counterHigh & 0x20) != 0;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Because count fits in 32 bits, at most one carry reaches counterMid, detected by the sum
	/// falling below its old value; counterHigh gets the same 0x20 test.
	/// </summary>
	internal bool AddToCounter(uint count)
	{
		uint previous = counterLow;
		counterLow += count;
		if (counterLow < previous)
		{
			uint value = (counterMid += 1u);
			if (value == 0)
			{
				value = (counterHigh += 1u);
				return (value & 0x20) != 0;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Salsa20 quarter round: each word in turn is XORed with a rotated sum of two others, rotating
	/// by 7, 9, 13 and 18, with uint addition wrapping modulo 2^32.
	/// </summary>
	private static void QuarterRound(ref uint a, ref uint b, ref uint c, ref uint d)
	{
		b ^= BitOperations.RotateLeft(a + d, 7);
		c ^= BitOperations.RotateLeft(b + a, 9);
		d ^= BitOperations.RotateLeft(c + b, 13);
		a ^= BitOperations.RotateLeft(d + c, 18);
	}
}
