/*
 * Wraps a Unicode scalar value in a uint and converts it to and from UTF-16 and UTF-8. The public
 * constructors validate through Utf16Helpers. The decoders, Replacement, TryFromChar and
 * TryFromSurrogatePair check the bits themselves and then build the value through FromUnchecked.
 * Both DecodeFromBytes overloads return a DecodeStatus and the count of units consumed, and each
 * failure goes through Fail, which yields U+FFFD. Both TryEncodeUtf16 overloads write nothing and
 * return false when the destination is too short.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// A Unicode scalar value.
/// </summary>
internal readonly struct CodePoint : IEquatable<CodePoint>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly uint mValue;

	public CodePoint(uint value)
	{
		if (!Utf16Helpers.IsInvalidScalar(value))
			ThrowHelper4.ThrowArgumentOutOfRange(ArgumentInfo.value);

		mValue = value;
	}

	public CodePoint(int value) : this((uint)value)
	{
	}

	private CodePoint(uint value, bool unchecked_)
	{
		mValue = value;
	}

	public bool IsAscii()
	{
		return Utf16Helpers.IsAscii(mValue);
	}

	public bool IsBasicPlane()
	{
		return Utf16Helpers.IsBmp(mValue);
	}

	public static bool operator ==(CodePoint left, CodePoint right)
	{
		return left.mValue == right.mValue;
	}

	public static bool operator !=(CodePoint left, CodePoint right)
	{
		return left.mValue != right.mValue;
	}

	public static bool IsControl(CodePoint codePoint)
	{
		// Adding one and clearing bit 7 folds the 0x80 range onto the low one. 0x1F gives 0x20,
		// true; 0x9F gives 0xA0, masked to 0x20, true; 0x7F gives 0x80, masked to 0, true; 0x20
		// gives 0x21, false. So the test holds for 0x00–0x1F and 0x7F–0x9F.
		return ((codePoint.mValue + 1u) & 0xFFFFFF7Fu) <= 0x20u;
	}

	public static CodePoint Replacement()
	{
		return FromUnchecked(0xFFFDu);
	}

	public int GetUtf16Length()
	{
		return Utf16Helpers.GetPlane(mValue);
	}

	public int AsInt()
	{
		return (int)mValue;
	}

	/// <summary>
	/// Decodes the first scalar value from UTF-16 code units.
	/// </summary>
	public static DecodeStatus DecodeFromBytes(ItemList<char> source, out CodePoint result, out int consumed)
	{
		if (!source.IsEmpty())
		{
			char first = source[0];
			if (TryFromChar(first, out result))
			{
				consumed = 1;
				return DecodeStatus.Done;
			}

			// With two or more units the first is a surrogate, so it must open a valid pair with
			// the next; otherwise only that one unit is reported as invalid.
			if (source.GetLength() > 1)
			{
				if (TryFromSurrogatePair(first, source[1], out result))
				{
					consumed = 2;
					return DecodeStatus.Done;
				}

				return Fail(DecodeStatus.InvalidData, 1, out result, out consumed);
			}

			// A lone high surrogate at the end may still be completed by later input, so it means
			// NeedMoreData; a lone low surrogate can never start a pair.
			if (!char.IsHighSurrogate(first))
				return Fail(DecodeStatus.InvalidData, 1, out result, out consumed);
		}

		return Fail(DecodeStatus.NeedMoreData, source.GetLength(), out result, out consumed);
	}

	/// <summary>
	/// Decodes the first scalar value from UTF-8 bytes.
	/// </summary>
	public static DecodeStatus DecodeFromBytes(ItemList<byte> source, out CodePoint result, out int consumed)
	{
		int length = source.GetLength();
		if (length <= 0)
			return Fail(DecodeStatus.NeedMoreData, 0, out result, out consumed);

		uint value = source[0];
		if (Utf16Helpers.IsAscii(value))
			return Complete(value, 1, out result, out consumed);

		// Lead bytes below 0xC2 are continuation bytes or the overlong 0xC0 and 0xC1, and leads
		// above 0xF4 would go past U+10FFFF.
		if (!Utf16Helpers.IsInRange(value, 0xC2u, 0xF4u))
			return Fail(DecodeStatus.InvalidData, 1, out result, out consumed);

		// The lead is rebased to 0xC2, and the 0x100 added with each sign-extended continuation
		// byte cancels its wrap. Example C3 A9: (0xC3 - 0xC2) << 6 = 0x40, and 0x40 + 0xFFFFFFA9 +
		// 0x100 wraps to 0xE9, giving U+00E9 from two bytes.
		value = (value - 0xC2u) << 6;

		if (length <= 1)
			return Fail(DecodeStatus.NeedMoreData, 1, out result, out consumed);
		// Read as sbyte, continuation bytes 0x80–0xBF are -128..-65, so any value of -64 or more
		// is not a continuation byte.
		int next = (sbyte)source[1];
		if (next >= -64)
			return Fail(DecodeStatus.InvalidData, 1, out result, out consumed);
		value += (uint)next + 0x100u;
		if (value < 0x800u)
			return Complete(value, 2, out result, out consumed);

		// A three- or four-byte lead plus its second byte must land in 0x820–0xD0F. Below that is
		// an overlong E0 80–9F, and above it is F4 90 or higher. 0xB60–0xB7F is ED A0–BF, the
		// surrogate range, and 0xC00–0xC0F is an overlong F0 80–8F.
		if (!Utf16Helpers.IsInRange(value, 0x820u, 0xD0Fu)
			|| Utf16Helpers.IsInRange(value, 0xB60u, 0xB7Fu)
			|| Utf16Helpers.IsInRange(value, 0xC00u, 0xC0Fu))
			return Fail(DecodeStatus.InvalidData, 1, out result, out consumed);

		if (length <= 2)
			return Fail(DecodeStatus.NeedMoreData, 2, out result, out consumed);
		next = (sbyte)source[2];
		if (next >= -64)
			return Fail(DecodeStatus.InvalidData, 2, out result, out consumed);
		// Subtracting 0x20000 removes the lead offset that the shift carried up. Example E0 A0 80:
		// 0x820 << 6 = 0x20800, the third byte adds 0, and subtracting 0x20000 gives U+0800.
		value = (value << 6) + (uint)next + 0x80u - 0x20000u;
		if (value <= 0xFFFFu)
			return Complete(value, 3, out result, out consumed);

		if (length <= 3)
			return Fail(DecodeStatus.NeedMoreData, 3, out result, out consumed);
		next = (sbyte)source[3];
		if (next >= -64)
			return Fail(DecodeStatus.InvalidData, 3, out result, out consumed);
		value = (value << 6) + (uint)next + 0x80u - 0x400000u;
		return Complete(value, 4, out result, out consumed);
	}

	private static DecodeStatus Complete(uint value, int count, out CodePoint result, out int consumed)
	{
		consumed = count;
		result = FromUnchecked(value);
		return DecodeStatus.Done;
	}

	private static DecodeStatus Fail(DecodeStatus status, int count, out CodePoint result, out int consumed)
	{
		consumed = count;
		result = Replacement();
		return status;
	}

	public override bool Equals([NotNullWhen(true)] object obj)
	{
		if (obj is CodePoint)
		{
			CodePoint other = (CodePoint)obj;
			return Equals(other);
		}

		return false;
	}

	public bool Equals(CodePoint other)
	{
		return this == other;
	}

	public override int GetHashCode()
	{
		return AsInt();
	}

	public static bool TryFromChar(char ch, out CodePoint result)
	{
		uint value = ch;
		if (!Utf16Helpers.IsSurrogate(value))
		{
			result = FromUnchecked(value);
			return true;
		}

		result = default(CodePoint);
		return false;
	}

	public static bool TryFromSurrogatePair(char high, char low, out CodePoint result)
	{
		// Unsigned subtraction wraps any unit outside its surrogate half to a huge number, so one
		// OR compared with 0x3FF checks both units. Example D83D DE00: (0x3D << 10) + 0x200 +
		// 0x10000 = U+1F600.
		uint highOffset = high - 0xD800u;
		uint lowOffset = low - 0xDC00u;
		if ((highOffset | lowOffset) <= 0x3FFu)
		{
			result = FromUnchecked((highOffset << 10) + lowOffset + 0x10000u);
			return true;
		}

		result = default(CodePoint);
		return false;
	}

	/// <summary>
	/// Writes the value as UTF-16 code units.
	/// </summary>
	public bool TryEncodeUtf16(SpanView<char> destination, out int written)
	{
		if (destination.Length() >= 1)
		{
			if (IsBasicPlane())
			{
				destination[0] = (char)mValue;
				written = 1;
				return true;
			}

			if (destination.Length() >= 2)
			{
				Utf16Helpers.SplitSurrogates(mValue, out destination[0], out destination[1]);
				written = 2;
				return true;
			}
		}

		written = 0;
		return false;
	}

	/// <summary>
	/// Writes the value as UTF-8 bytes.
	/// </summary>
	public bool TryEncodeUtf16(SpanView<byte> destination, out int written)
	{
		if (destination.Length() >= 1)
		{
			if (IsAscii())
			{
				destination[0] = (byte)mValue;
				written = 1;
				return true;
			}

			if (destination.Length() >= 2)
			{
				if (mValue <= 0x7FFu)
				{
					// Adding 0x3000 before the shift puts the 0xC0 lead marker in the top bits.
					// For 0xE9, 0x30E9 >> 6 = 0xC3, then 0x29 + 0x80 = 0xA9.
					destination[0] = (byte)((mValue + 0x3000u) >> 6);
					destination[1] = (byte)((mValue & 0x3Fu) + 0x80u);
					written = 2;
					return true;
				}

				if (destination.Length() >= 3)
				{
					if (mValue <= 0xFFFFu)
					{
						destination[0] = (byte)((mValue + 0xE0000u) >> 12);
						destination[1] = (byte)(((mValue & 0xFC0u) >> 6) + 0x80u);
						destination[2] = (byte)((mValue & 0x3Fu) + 0x80u);
						written = 3;
						return true;
					}

					if (destination.Length() >= 4)
					{
						destination[0] = (byte)((mValue + 0x3C00000u) >> 18);
						destination[1] = (byte)(((mValue & 0x3F000u) >> 12) + 0x80u);
						destination[2] = (byte)(((mValue & 0xFC0u) >> 6) + 0x80u);
						destination[3] = (byte)((mValue & 0x3Fu) + 0x80u);
						written = 4;
						return true;
					}
				}
			}
		}

		written = 0;
		return false;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal static CodePoint FromUnchecked(uint value)
	{
		return new CodePoint(value, false);
	}
}
