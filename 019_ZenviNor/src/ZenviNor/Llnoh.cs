/*
 * Declares a kind that reports the '=' character code as its byte, and two 32-bit bitfield structs
 * read whole from a stream. FlagBits6 splits the word into single bits 0–12 and a 19-bit high
 * field. FieldBits splits it into bits 0–3, a 6-bit field at bits 4–9, bit 10, 3-bit fields at
 * 11–13 and 14–16, and a 15-bit top field. Each setter clears its slot and ORs in the value
 * shifted and masked to the slot width, so bits of the argument beyond that width are dropped.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace ZenviNor
{
	internal sealed class Base64Padding2 : TimedStyleBase
	{
		[System.Runtime.CompilerServices.SpecialName]
		internal override byte GetKind()
		{
			// '=' has code 61, so the kind is 61.
			return System.Convert.ToByte('=');
		}
	}
	internal struct FlagBits6
	{
		private uint bits;

		public uint GetBit0()
		{
			return bits & 1u;
		}

		public void SetBit0(uint value)
		{
			// The ulong mask is cast back to uint, so bits 1–31 are kept and bit 0 takes the low
			// bit of value; bits 6 with value 3 gives 7.
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFFEuL) | (value & 1u);
		}

		public uint GetBit1()
		{
			return (bits & 2u) >> 1;
		}

		public void SetBit1(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFFDuL) | ((value << 1) & 2u);
		}

		public uint GetBit2()
		{
			return (bits & 4u) >> 2;
		}

		public void SetBit2(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFFBuL) | ((value << 2) & 4u);
		}

		public uint GetBit3()
		{
			return (bits & 8u) >> 3;
		}

		public void SetBit3(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFF7uL) | ((value << 3) & 8u);
		}

		public uint GetBit4()
		{
			return (bits & 0x10u) >> 4;
		}

		public void SetBit4(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFEFuL) | ((value << 4) & 0x10u);
		}

		public uint GetBit5()
		{
			return (bits & 0x20u) >> 5;
		}

		public void SetBit5(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFDFuL) | ((value << 5) & 0x20u);
		}

		public uint GetBit6()
		{
			return (bits & 0x40u) >> 6;
		}

		public void SetBit6(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFBFuL) | ((value << 6) & 0x40u);
		}

		public uint GetBit7()
		{
			return (bits & 0x80u) >> 7;
		}

		public void SetBit7(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFF7FuL) | ((value << 7) & 0x80u);
		}

		public uint GetBit8()
		{
			return (bits & 0x100u) >> 8;
		}

		public void SetBit8(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFEFFuL) | ((value << 8) & 0x100u);
		}

		public uint GetBit9()
		{
			return (bits & 0x200u) >> 9;
		}

		public void SetBit9(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFDFFuL) | ((value << 9) & 0x200u);
		}

		public uint GetBit10()
		{
			return (bits & 0x400u) >> 10;
		}

		public void SetBit10(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFBFFuL) | ((value << 10) & 0x400u);
		}

		public uint GetBit11()
		{
			return (bits & 0x800u) >> 11;
		}

		public void SetBit11(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFF7FFuL) | ((value << 11) & 0x800u);
		}

		public uint GetBit12()
		{
			return (bits & 0x1000u) >> 12;
		}

		public void SetBit12(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFEFFFuL) | ((value << 12) & 0x1000u);
		}

		public uint GetHighBits()
		{
			// Bits 13–31 shifted down give a value from 0 to 524287 (2^19 − 1).
			return (uint)(bits & 0xFFFFFFFFFFFFE000uL) >> 13;
		}

		public void SetHighBits(uint value)
		{
			// Value is shifted left by 13, so its bits above 18 fall off; value 3 sets 0x6000 and
			// the low 13 bits are kept.
			bits = (uint)((bits & 0x1FFFu) | ((value << 13) & 0xFFFFFFFFFFFFE000uL));
		}

		public FlagBits6 ReadFrom(BinaryReader reader)
		{
			// One little-endian uint replaces every field at once, and because this is a struct
			// the return value is a copy of the updated state.
			bits = reader.ReadUInt32();
			return this;
		}
	}
	internal struct FieldBits
	{
		private uint bits;

		public uint GetBit0()
		{
			return bits & 1u;
		}

		public void SetBit0(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFFEuL) | (value & 1u);
		}

		public uint GetBit1()
		{
			return (bits & 2u) >> 1;
		}

		public void SetBit1(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFFDuL) | ((value << 1) & 2u);
		}

		public uint GetBit2()
		{
			return (bits & 4u) >> 2;
		}

		public void SetBit2(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFFBuL) | ((value << 2) & 4u);
		}

		public uint GetBit3()
		{
			return (bits & 8u) >> 3;
		}

		public void SetBit3(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFFF7uL) | ((value << 3) & 8u);
		}

		public uint GetMidBits()
		{
			// Bits 4–9 give 0 to 63; a word of 0x150 yields 0x15, which is 21.
			return (bits & 0x3F0u) >> 4;
		}

		public void SetMidBits(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFC0FuL) | ((value << 4) & 0x3F0u);
		}

		public uint GetBit10()
		{
			return (bits & 0x400u) >> 10;
		}

		public void SetBit10(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFFBFFuL) | ((value << 10) & 0x400u);
		}

		public uint GetBits11To13()
		{
			// Bits 11–13 give 0 to 7; a word of 0x2800 yields 5.
			return (bits & 0x3800u) >> 11;
		}

		public void SetBits11To13(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFFC7FFuL) | ((value << 11) & 0x3800u);
		}

		public uint GetBits14To16()
		{
			// Bits 14–16 give 0 to 7.
			return (bits & 0x1C000u) >> 14;
		}

		public void SetBits14To16(uint value)
		{
			bits = (uint)(bits & 0xFFFFFFFFFFFE3FFFuL) | ((value << 14) & 0x1C000u);
		}

		public uint GetTopBits()
		{
			// Bits 17–31 give the top field, 0 to 32767.
			return (uint)(bits & 0xFFFFFFFFFFFE0000uL) >> 17;
		}

		public void SetTopBits(uint value)
		{
			// Bits 0–16 are kept and the rest come from value shifted by 17.
			bits = (uint)((bits & 0x1FFFFu) | ((value << 17) & 0xFFFFFFFFFFFE0000uL));
		}

		public FieldBits ReadFrom(BinaryReader reader)
		{
			// As in FlagBits6, one uint read sets every field, and the returned struct is a copy.
			bits = reader.ReadUInt32();
			return this;
		}
	}
}
