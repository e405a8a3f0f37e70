/*
 * Computes a keyed 64-bit MAC over a byte stream from a 16-byte key and four 64-bit state words
 * mixed by add-rotate-xor rounds. Init loads the key and calls Reset. Update and BlockUpdate
 * gather bytes into the 8-byte word _m and pass each full word through ProcessBuffer. DoFinal pads
 * the tail with the length, runs the finalization rounds and then resets, so the instance can be
 * reused under the same key.
 */
using System;
using System.Buffers.Binary;

internal sealed class RFY : ZFk
{
	protected readonly int _rounds;

	protected readonly int _finalizationRounds;

	protected long _k0;

	protected long _k1;

	protected long _v0;

	protected long _v1;

	protected long _v2;

	protected long _v3;

	protected long _m;

	protected int _bufOff;

	protected int _totalLen;

	public string AlgorithmName => YFP.O(-744838284) + _rounds.ToString() + YFP.O(-745849237) + _finalizationRounds.ToString();

	public RFY()
		: this(2, 4)
	{
	}

	public RFY(int rounds, int finalizationRounds)
	{
		_rounds = rounds;
		_finalizationRounds = finalizationRounds;
	}

	public int GetMacSize()
	{
		return 8;
	}

	public void Init(PFe parameters)
	{
		if (!(parameters is gFZ keyParameter))
		{
			throw new ArgumentException(YFP.O(-744838277), YFP.O(-744838323));
		}
		byte[] array = keyParameter.GetKey();
		if (array.Length != 16)
		{
			throw new ArgumentException(YFP.O(-744838352), YFP.O(-744838380));
		}
		_k0 = (long)BinaryPrimitives.ReadUInt64LittleEndian(array);
		_k1 = (long)BinaryPrimitives.ReadUInt64LittleEndian(array.AsSpan(8));
		Reset();
	}

	public void Update(byte b)
	{
		// Each byte enters at the top and shifts down, so after 8 bytes _m holds them as a
		// little-endian word.
		_m = (long)((ulong)_m >> 8) | ((long)b << 56);
		int num = _bufOff + 1;
		_bufOff = num;
		if (num == 8)
		{
			ProcessBuffer();
			_bufOff = 0;
		}
	}

	public void BlockUpdate(byte[] bytes, int off, int len)
	{
		int num = 0;
		int num2 = len & -8;
		if (_bufOff == 0)
		{
			for (; num < num2; num += 8)
			{
				_m = (long)BinaryPrimitives.ReadUInt64LittleEndian(bytes.AsSpan(off + num));
				ProcessBuffer();
			}
			for (; num < len; num++)
			{
				_m = (long)((ulong)_m >> 8) | ((long)bytes[off + num] << 56);
			}
			_bufOff = len - num2;
		}
		else
		{
			// _m holds _bufOff pending bytes in its top bytes. Each input word is shifted left
			// past them and joined with them, since >> -num3 acts as >> (64 - num3). The word's
			// own top bytes then stay pending, so _bufOff is unchanged.
			int num3 = _bufOff << 3;
			for (; num < num2; num += 8)
			{
				ulong num4 = BinaryPrimitives.ReadUInt64LittleEndian(bytes.AsSpan(off + num));
				_m = (long)((num4 << num3) | ((ulong)_m >> -num3));
				ProcessBuffer();
				_m = (long)num4;
			}
			for (; num < len; num++)
			{
				_m = (long)((ulong)_m >> 8) | ((long)bytes[off + num] << 56);
				int num5 = _bufOff + 1;
				_bufOff = num5;
				if (num5 == 8)
				{
					ProcessBuffer();
					_bufOff = 0;
				}
			}
		}
	}

	public long DoFinal()
	{
		// The two shifts total (8 - _bufOff) * 8 bits and move the pending bytes to the low end; a
		// single shift by 64 would be masked to 0 in C#.
		_m = (long)((ulong)_m >> ((7 - _bufOff) << 3));
		_m = (long)((ulong)_m >> 8);
		// The top byte is the message length in bytes modulo 256: for 11 bytes, _totalLen is 1 and
		// _bufOff is 3, giving 8 + 3 = 11.
		_m |= (long)((_totalLen << 3) + _bufOff) << 56;
		ProcessBuffer();
		_v2 ^= 255L;
		ProcessRounds(_finalizationRounds);
		long result = _v0 ^ _v1 ^ _v2 ^ _v3;
		Reset();
		return result;
	}

	public int DoFinal(byte[] output, int outOff)
	{
		BinaryPrimitives.WriteUInt64LittleEndian(output.AsSpan(outOff), (ulong)DoFinal());
		return 8;
	}

	public void Reset()
	{
		_v0 = _k0 ^ 8317987319222330741L;
		_v1 = _k1 ^ 7237128888997146477L;
		_v2 = _k0 ^ 7816392313619706465L;
		_v3 = _k1 ^ 8387220255154660723L;
		_m = 0L;
		_bufOff = 0;
		_totalLen = 0;
	}

	protected void ProcessBuffer()
	{
		_totalLen++;
		_v3 ^= _m;
		ProcessRounds(_rounds);
		_v0 ^= _m;
	}

	protected void ProcessRounds(int rounds)
	{
		long num = _v0;
		long num2 = _v1;
		long num3 = _v2;
		long num4 = _v3;
		for (int i = 0; i < rounds; i++)
		{
			num += num2;
			num3 += num4;
			num2 = RotateLeft(num2, 13);
			num4 = RotateLeft(num4, 16);
			num2 ^= num;
			num4 ^= num3;
			num = RotateLeft(num, 32);
			num3 += num2;
			num += num4;
			num2 = RotateLeft(num2, 17);
			num4 = RotateLeft(num4, 21);
			num2 ^= num3;
			num4 ^= num;
			num3 = RotateLeft(num3, 32);
		}
		_v0 = num;
		_v1 = num2;
		_v2 = num3;
		_v3 = num4;
	}

	protected static long RotateLeft(long x, int n)
	{
		ulong num = (ulong)x;
		num = (num << n) | (num >> -n);
		return (long)num;
	}
}
