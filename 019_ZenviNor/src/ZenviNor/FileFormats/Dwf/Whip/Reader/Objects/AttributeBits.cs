/*
 * Packs attribute fields into one 32-bit word and carries a second 32-bit value, Extra, beside it.
 * Each getter masks the word and shifts its field down. Each setter clears the field with the
 * inverse mask, then ORs in the new value shifted and masked, so an oversized argument is
 * truncated instead of spilling into neighbouring fields.
 */
using System.IO;

namespace ZenviNor.FileFormats.Dwf.Whip.Reader.Objects
{
	internal struct AttributeBits
	{
		/// <summary>
		/// Layout from bit 0: kind 0-1, weight 2-3, filled 4, join 5-6, cap 7-8, layer 9-24, hidden
		/// 25, locked 26, selected 27, dirty 28, priority 29-30, reserved 31.
		/// </summary>
		private uint bits;

		public uint Extra;

		public uint Kind()
		{
			return bits & 3u;
		}

		public void SetKind(uint a)
		{
			bits = (uint)((long)bits & -4L) | (a & 3u);
		}

		public uint Weight()
		{
			return (bits & 0xCu) >> 2;
		}

		public void SetWeight(uint o)
		{
			bits = (uint)((long)bits & -13L) | ((o << 2) & 0xCu);
		}

		public uint Filled()
		{
			return (bits & 0x10u) >> 4;
		}

		public void SetFilled(uint a)
		{
			bits = (uint)((long)bits & -17L) | ((a << 4) & 0x10u);
		}

		public uint Join()
		{
			return (bits & 0x60u) >> 5;
		}

		public void SetJoin(uint o)
		{
			bits = (uint)((long)bits & -97L) | ((o << 5) & 0x60u);
		}

		public uint Cap()
		{
			return (bits & 0x180u) >> 7;
		}

		public void SetCap(uint r)
		{
			bits = (uint)((long)bits & -385L) | ((r << 7) & 0x180u);
		}

		public uint Layer()
		{
			return (bits & 0x1FFFE00u) >> 9;
		}

		public void SetLayer(uint s)
		{
			// Layer holds 16 bits, so SetLayer(0x10000) shifts to 0x2000000, which the mask drops,
			// leaving layer 0.
			bits = (uint)((long)bits & -33553921L) | ((s << 9) & 0x1FFFE00u);
		}

		public uint Hidden()
		{
			return (bits & 0x2000000u) >> 25;
		}

		public void SetHidden(uint u)
		{
			bits = (uint)((long)bits & -33554433L) | ((u << 25) & 0x2000000u);
		}

		public uint Locked()
		{
			return (bits & 0x4000000u) >> 26;
		}

		public void SetLocked(uint w)
		{
			bits = (uint)((long)bits & -67108865L) | ((w << 26) & 0x4000000u);
		}

		public uint Selected()
		{
			return (bits & 0x8000000u) >> 27;
		}

		public void SetSelected(uint y)
		{
			bits = (uint)((long)bits & -134217729L) | ((y << 27) & 0x8000000u);
		}

		public uint Dirty()
		{
			return (bits & 0x10000000u) >> 28;
		}

		public void SetDirty(uint a)
		{
			bits = (uint)((long)bits & -268435457L) | ((a << 28) & 0x10000000u);
		}

		public uint Priority()
		{
			return (bits & 0x60000000u) >> 29;
		}

		public void SetPriority(uint c)
		{
			bits = (uint)((long)bits & -1610612737L) | ((c << 29) & 0x60000000u);
		}

		public uint Reserved()
		{
			return (bits & 0x80000000u) >> 31;
		}

		public void SetReserved(uint e)
		{
			bits = (uint)((long)bits & 0x7FFFFFFFL) | ((e << 31) & 0x80000000u);
		}

		public AttributeBits ReadFrom(BinaryReader r)
		{
			bits = r.ReadUInt32();
			Extra = r.ReadUInt32();
			// The packed word is read before Extra, both little-endian. A copy of the filled
			// struct is returned, so calling this on a temporary such as default(AttributeBits)
			// still yields the values read.
			return this;
		}
	}
}
