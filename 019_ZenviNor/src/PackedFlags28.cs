/*
 * Packs five fields into one 32-bit word. Bits 0–1 hold the kind, bits 2–5 the level, bit 6
 * hidden, bit 7 locked and bits 8–31 the index, while Data is a separate word. Each setter masks
 * its input to its own bits, so extra high bits are dropped silently.
 */
using System.IO;

internal struct PackedFlags28
{
		private uint bits;

		public uint Data;

		public uint GetKind()
		{
			return bits & 3u;
		}

		public void SetKind(uint value)
		{
			bits = (bits & ~3u) | (value & 3u);
		}

		public uint GetLevel()
		{
			return (bits & 0x3Cu) >> 2;
		}

		public void SetLevel(uint value)
		{
			// For example, SetLevel(17) shifts 17 to 68, which masks to 4, so GetLevel returns 1.
			bits = (bits & ~0x3Cu) | ((value << 2) & 0x3Cu);
		}

		public uint GetHidden()
		{
			return (bits & 0x40u) >> 6;
		}

		public void SetHidden(uint value)
		{
			bits = (bits & ~0x40u) | ((value << 6) & 0x40u);
		}

		public uint GetLocked()
		{
			return (bits & 0x80u) >> 7;
		}

		public void SetLocked(uint value)
		{
			bits = (bits & ~0x80u) | ((value << 7) & 0x80u);
		}

		public uint GetIndex()
		{
			return (bits & 0xFFFFFF00u) >> 8;
		}

		public void SetIndex(uint value)
		{
			bits = (bits & 0xFFu) | ((value << 8) & 0xFFFFFF00u);
		}

		/// <summary>
		/// The packed word comes first in the stream and Data second.
		/// </summary>
		public PackedFlags28 ReadFrom(BinaryReader reader)
		{
			bits = reader.ReadUInt32();
			Data = reader.ReadUInt32();
			return this;
		}
	}
