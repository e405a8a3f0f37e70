/*
 * Groups several helpers: a memory stream that frames a message, arithmetic modulo a 128-bit value
 * P held as four 32-bit words lowest first, byte XOR, and padding to multiples of eight. A
 * MessageOutput reserves a four-byte header when built, and the body is written after it. Send or
 * WriteLengthAndHash later goes back to offset 1 to fill in the body length. P128Field keeps
 * results below P by following each carrying step with a check against P and a fold of 2^97 + 1.
 */
using System;
using System.IO;

/// <summary>
/// Equality is whatever zFl's Equals decides; this class only fixes the gFl.ERalnono argument.
/// </summary>
internal sealed class EacsValue : zFl, IEquatable<EacsValue>
{
	public EacsValue(int first, int second) : base(gFl.ERalnono, first, second)
	{
	}

	public bool Equals(EacsValue other)
	{
		return base.Equals(other);
	}
}

internal sealed class MessageOutput : MemoryStream
{
	internal MessageOutput(short type)
		: this(type, 60)
	{
	}

	/// <summary>
	/// The header takes the first four bytes, matching the 4 in GetInitialCapacity and Send; after
	/// VFt.c3, the Seek skips the bytes Send later fills with the length.
	/// </summary>
	internal MessageOutput(short type, int bodyLength)
		: base(GetInitialCapacity(bodyLength))
	{
		VFt.U(type);
		VFt.c3(type, this);
		Seek(3L, SeekOrigin.Current);
	}

	internal static int GetInitialCapacity(int bodyLength)
	{
		return 4 + bodyLength;
	}

	/// <summary>
	/// For a 10-byte body, capacity is 14, Length ends at 14 and the length written is 10.
	/// </summary>
	internal static void SendMessage(SFj protocol, short type, byte[] body)
	{
		MessageOutput message = new MessageOutput(type, body.Length);
		message.Write(body, 0, body.Length);
		message.Send(protocol);
	}

	/// <summary>
	/// GetBuffer can be longer than the data, so only Length bytes go out; the stream is disposed,
	/// so a message is sent once.
	/// </summary>
	internal void Send(SFj protocol)
	{
		int length = Convert.ToInt32(Length) - 4;
		VFt.j(length);
		Seek(1L, SeekOrigin.Begin);
		VFt.B3(length, this);
		byte[] buffer = GetBuffer();
		int count = Convert.ToInt32(Length);
		protocol.p3(buffer, 0, count);
		Dispose();
	}

	/// <summary>
	/// The stored length counts extraLength bytes not yet written, and the hash covers everything
	/// so far, header included; seeking to the end lets those bytes be appended next.
	/// </summary>
	internal void WriteLengthAndHash(MFn hash, int extraLength)
	{
		int length = Convert.ToInt32(Length) - 4 + extraLength;
		VFt.j(length);
		Seek(1L, SeekOrigin.Begin);
		VFt.B3(length, this);
		byte[] buffer = GetBuffer();
		int count = Convert.ToInt32(Length);
		hash.qF2iFd(buffer, 0, count);
		Seek(0L, SeekOrigin.End);
	}

	/// <summary>
	/// Only the last suffixLength bytes are hashed here; zero skips the hash, then the whole stream
	/// is sent and disposed.
	/// </summary>
	internal void SendWithHashedSuffix(RFj protocol, MFn hash, int suffixLength)
	{
		byte[] buffer = GetBuffer();
		int count = Convert.ToInt32(Length);
		if (suffixLength > 0)
		{
			hash.qF2iFd(buffer, count - suffixLength, suffixLength);
		}
		protocol.p3(buffer, 0, count);
		Dispose();
	}
}

internal sealed class P128Field
{
	/// <summary>
	/// Top word 4294967293 is the threshold every quick check below compares z[3] with.
	/// </summary>
	internal static readonly uint[] P;

	private static readonly uint[] PExt;

	private static readonly uint[] PExtInv;

	static P128Field()
	{
		P = new uint[4] { 4294967295u, 4294967295u, 4294967295u, 4294967293u };
		PExt = new uint[8] { 1u, 0u, 0u, 4u, 4294967294u, 4294967295u, 3u, 4294967292u };
		PExtInv = new uint[8] { 4294967295u, 4294967295u, 4294967295u, 4294967291u, 1u, 0u, 4294967292u, 3u };
	}

	public static void Add(uint[] x, uint[] y, uint[] z)
	{
		// The cheap z[3] test runs first, so DF0.U is called only when the top word reaches P's.
		if (DF0.d(x, y, z) != 0 || (z[3] >= 4294967293u && DF0.U(z, P128Field.P)))
		{
			P128Field.AddPInvTo(z);
		}
	}

	/// <summary>
	/// Same pattern on eight words, with the threshold equal to PExt[7] and the correction from
	/// PExtInv.
	/// </summary>
	public static void AddExt(uint[] xx, uint[] yy, uint[] zz)
	{
		if (oF0.d(xx, yy, zz) != 0 || (zz[7] >= 4294967292u && oF0.j(zz, P128Field.PExt)))
		{
			qF0.V(P128Field.PExtInv.Length, P128Field.PExtInv, zz);
		}
	}

	public static void AddOne(uint[] x, uint[] z)
	{
		if (qF0.X(4, x, z) != 0 || (z[3] >= 4294967293u && DF0.U(z, P128Field.P)))
		{
			P128Field.AddPInvTo(z);
		}
	}

	public static uint[] FromBigInteger(TFq x)
	{
		uint[] array = qF0.X3(128, x);
		if (array[3] >= 4294967293u && DF0.U(array, P128Field.P))
		{
			DF0.R(P128Field.P, array);
		}
		return array;
	}

	public static void Half(uint[] x, uint[] z)
	{
		if ((x[0] & 1u) == 0)
		{
			qF0.R3(4, x, 0u, z);
			return;
		}
		uint carry = DF0.d(x, P128Field.P, z);
		qF0.O3(4, z, carry);
	}

	public static void Inv(uint[] x, uint[] z)
	{
		EF0.v(P128Field.P, x, z);
	}

	/// <summary>
	/// Returns -1 for zero and 0 otherwise. The fold keeps num nonzero exactly when the OR was but
	/// clears bit 31, so num - 1 is negative only for zero: 0x80000000 folds to 0x40000000, giving
	/// 0.
	/// </summary>
	public static int IsZero(uint[] x)
	{
		uint num = 0u;
		for (int i = 0; i < 4; i++)
		{
			num |= x[i];
		}
		num = (num >> 1) | (num & 1);
		return ((int)num - 1) >> 31;
	}

	public static void Multiply(uint[] x, uint[] y, uint[] z)
	{
		uint[] array = DF0.Y();
		DF0.r(x, y, array);
		P128Field.Reduce(array, z);
	}

	public static void MultiplyAddToExt(uint[] x, uint[] y, uint[] zz)
	{
		if (DF0.c(x, y, zz) != 0 || (zz[7] >= 4294967292u && oF0.j(zz, P128Field.PExt)))
		{
			qF0.V(P128Field.PExtInv.Length, P128Field.PExtInv, zz);
		}
	}

	public static void Negate(uint[] x, uint[] z)
	{
		if (IsZero(x) != 0)
		{
			DF0.x(P128Field.P, P128Field.P, z);
		}
		else
		{
			DF0.x(P128Field.P, x, z);
		}
	}

	public static void Random(MFJ random, uint[] z)
	{
		byte[] array = new byte[16];
		do
		{
			random.NextBytes(array);
			eFq.t3(array, 0, z, 0, 4);
		}
		while (qF0.f(4, z, P128Field.P) == 0);
	}

	/// <summary>
	/// Redraws until IsZero returns 0, so the result is never zero.
	/// </summary>
	public static void RandomMult(MFJ random, uint[] z)
	{
		do
		{
			P128Field.Random(random, z);
		}
		while (IsZero(z) != 0);
	}

	/// <summary>
	/// Word i+4 is added to word i and, doubled, to word i+3, the same 2^97 + 1 weight AddPInvTo
	/// uses. Words fold from 7 down, because folding word 7 raises word 6, which then folds in
	/// turn. ulong holds the sums until the carry pass.
	/// </summary>
	public static void Reduce(uint[] xx, uint[] z)
	{
		ulong num = xx[0];
		ulong num2 = xx[1];
		ulong num3 = xx[2];
		ulong num4 = xx[3];
		ulong num5 = xx[4];
		ulong num6 = xx[5];
		ulong num7 = xx[6];
		ulong num8 = xx[7];
		num4 += num8;
		num7 += num8 << 1;
		num3 += num7;
		num6 += num7 << 1;
		num2 += num6;
		num5 += num6 << 1;
		num += num5;
		num4 += num5 << 1;
		z[0] = (uint)num;
		num2 += num >> 32;
		z[1] = (uint)num2;
		num3 += num2 >> 32;
		z[2] = (uint)num3;
		num4 += num3 >> 32;
		z[3] = (uint)num4;
		P128Field.Reduce32((uint)(num4 >> 32), z);
	}

	/// <summary>
	/// Adds x at word 0 and 2x at word 3, repeating while word 3 carries out, then at most one
	/// correction.
	/// </summary>
	public static void Reduce32(uint x, uint[] z)
	{
		while (x != 0)
		{
			ulong num = x;
			ulong num2 = z[0] + num;
			z[0] = (uint)num2;
			num2 >>= 32;
			if (num2 != 0L)
			{
				num2 += z[1];
				z[1] = (uint)num2;
				num2 >>= 32;
				num2 += z[2];
				z[2] = (uint)num2;
				num2 >>= 32;
			}
			num2 += z[3] + (num << 1);
			z[3] = (uint)num2;
			num2 >>= 32;
			x = (uint)num2;
		}
		if (z[3] >= 4294967293u && DF0.U(z, P128Field.P))
		{
			P128Field.AddPInvTo(z);
		}
	}

	public static void Square(uint[] x, uint[] z)
	{
		uint[] array = DF0.Y();
		DF0.m(x, array);
		P128Field.Reduce(array, z);
	}

	public static void SquareN(uint[] x, int n, uint[] z)
	{
		uint[] array = DF0.Y();
		DF0.m(x, array);
		P128Field.Reduce(array, z);
		while (--n > 0)
		{
			DF0.m(z, array);
			P128Field.Reduce(array, z);
		}
	}

	public static void Subtract(uint[] x, uint[] y, uint[] z)
	{
		if (DF0.x(x, y, z) != 0)
		{
			P128Field.SubPInvFrom(z);
		}
	}

	public static void SubtractExt(uint[] xx, uint[] yy, uint[] zz)
	{
		if (qF0.mK(8, xx, yy, zz) != 0)
		{
			qF0.a(P128Field.PExtInv.Length, P128Field.PExtInv, zz);
		}
	}

	public static void Twice(uint[] x, uint[] z)
	{
		if (qF0.P3(4, x, 0u, z) != 0 || (z[3] >= 4294967293u && DF0.U(z, P128Field.P)))
		{
			P128Field.AddPInvTo(z);
		}
	}

	/// <summary>
	/// Adding 1 to word 0 and 2 to word 3 adds 2^97 + 1; a carry out of word 3 is dropped.
	/// </summary>
	private static void AddPInvTo(uint[] z)
	{
		// The low word is widened to long, so the carry survives the shift. In SubPInvFrom the
		// borrow shows up as -1.
		long num = (long)z[0] + 1;
		z[0] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += z[1];
			z[1] = (uint)num;
			num >>= 32;
			num += z[2];
			z[2] = (uint)num;
			num >>= 32;
		}
		num += z[3] + 2;
		z[3] = (uint)num;
	}

	private static void SubPInvFrom(uint[] z)
	{
		long num = (long)z[0] - 1;
		z[0] = (uint)num;
		num >>= 32;
		if (num != 0L)
		{
			num += z[1];
			z[1] = (uint)num;
			num >>= 32;
			num += z[2];
			z[2] = (uint)num;
			num >>= 32;
		}
		num += z[3] - 2;
		z[3] = (uint)num;
	}
}

internal static class ByteXor
{
	/// <summary>
	/// Each z byte is written after its x and y bytes at the same index are read, so z may be x or
	/// y.
	/// </summary>
	public static void Xor(int length, byte[] x, byte[] y, byte[] z)
	{
		for (int i = 0; i < length; i++)
		{
			z[i] = (byte)(x[i] ^ y[i]);
		}
	}

	public static void Xor(int length, byte[] x, int xOffset, byte[] y, int yOffset, byte[] z, int zOffset)
	{
		for (int i = 0; i < length; i++)
		{
			z[zOffset + i] = (byte)(x[xOffset + i] ^ y[yOffset + i]);
		}
	}

	public static void XorTo(int length, byte[] x, byte[] z)
	{
		for (int i = 0; i < length; i++)
		{
			z[i] ^= x[i];
		}
	}

	public static void XorTo(int length, byte[] x, int xOffset, byte[] z, int zOffset)
	{
		for (int i = 0; i < length; i++)
		{
			z[zOffset + i] ^= x[xOffset + i];
		}
	}
}

internal sealed class SessionDataPadding
{
	private SessionDataPadding()
	{
	}

	public static byte[] Pad(byte[] data)
	{
		return SessionDataPadding.Pad(data, true);
	}

	/// <summary>
	/// num2 is the next multiple of 8 strictly above the length, so at least one pad byte is added:
	/// 13 bytes give 16 with three bytes of 3, and 16 give 24 with eight bytes of 8. With
	/// enforceMinimum, 5 bytes give 40, padded with 35.
	/// </summary>
	public static byte[] Pad(byte[] data, bool enforceMinimum)
	{
		int num = data.Length;
		int num2 = (num >> 3) + 1 << 3;
		if (enforceMinimum)
		{
			num2 = Math.Max(40, num2);
		}
		byte[] array = new byte[num2];
		Array.Copy(data, 0, array, 0, num);
		byte b = (byte)(num2 - num);
		for (int i = num; i < num2; i++)
		{
			array[i] = b;
		}
		return array;
	}

	public static byte[] Unpad(byte[] paddedData)
	{
		int num = paddedData.Length;
		byte b = paddedData[num - 1];
		int num2 = b;
		int num4 = num - num2;
		int num5 = num4 - 1;
		int num6 = 0;
		// num7 is -1 only for indexes past num5, so only pad bytes are compared with the last
		// byte, yet every byte is read; 16 bytes ending in 3 compare indexes 13 to 15.
		for (int i = 0; i < num; i++)
		{
			int num7 = num5 - i >> 31;
			num6 |= (b ^ paddedData[i]) & num7;
		}
		// Rejects lengths that are not a multiple of 8 or are above 40. All checks share one flag
		// and every byte is visited.
		num6 |= num & 7;
		num6 |= 40 - num >> 31;
		if (num6 != 0)
		{
			throw new XFu(YFP.O(-744755956));
		}
		byte[] array = new byte[num4];
		Array.Copy(paddedData, 0, array, 0, num4);
		return array;
	}
}
