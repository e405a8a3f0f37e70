/*
 * Holds a fixed 32-byte block and exposes 32-bit values at offsets 0, 16, 20, 24 and 28 and a
 * 64-bit value at offset 8, each read or written through eFq helpers.
 */
using System;

namespace AsposeInternal
{
	internal sealed class HeaderBlock
	{
		internal readonly byte[] Bytes = new byte[32];

		internal HeaderBlock()
		{}

		internal HeaderBlock(HeaderBlock other)
		{
			// Bytes is readonly and created 32 long, so the copy takes all 32 bytes; a null other
			// throws on the Bytes access.
			Array.Copy(other.Bytes, 0, this.Bytes, 0, other.Bytes.Length);
		}

		internal void SetUInt32At0(uint value)
		{
			eFq.i(value, this.Bytes, 0);
		}

		internal uint GetUInt32At0()
		{
			return eFq.z(this.Bytes, 0);
		}

		internal void SetUInt64At8(ulong value)
		{
			eFq.N3(value, this.Bytes, 8);
		}

		internal ulong GetUInt64At8()
		{
			return eFq.f3(this.Bytes, 8);
		}

		internal void SetUInt32At24(uint value)
		{
			eFq.i(value, this.Bytes, 24);
		}

		internal void SetUInt32At28(uint value)
		{
			eFq.i(value, this.Bytes, 28);
		}

		internal uint GetUInt32At28()
		{
			return eFq.z(this.Bytes, 28);
		}

		internal void SetUInt32At16AndFill(uint value)
		{
			eFq.i(value, this.Bytes, 16);
			// Unlike SetUInt32At16, this also passes xFt.t3 the buffer from offset 20 to its end
			// (32) with 0.
			xFt.t3(this.Bytes, 20, this.Bytes.Length, 0);
		}

		internal void SetUInt32At16(uint value)
		{
			eFq.i(value, this.Bytes, 16);
		}

		internal void SetUInt32At20(uint value)
		{
			eFq.i(value, this.Bytes, 20);
		}

		internal uint GetUInt32At20()
		{
			return eFq.z(this.Bytes, 20);
		}

		internal void WriteUInt32At28(uint value)
		{
			eFq.i(value, this.Bytes, 28);
		}

		public void WriteUInt32At24(uint value)
		{
			eFq.i(value, this.Bytes, 24);
		}
	}
}
