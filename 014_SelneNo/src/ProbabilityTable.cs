/*
 * Packs bit fields, lowest bits first, into a 64-bit accumulator and moves each full 32-bit word
 * into a growable byte buffer in little-endian order. WriteTo and GetLength include the bytes
 * still pending.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class ProbabilityTable : DisposableObject
{
    private long bitBuffer;

    private RasterBuffer2<byte> buffer;

    private int position;

    private int pendingBits;

    public System.Collections.Generic.IList<byte> GetBuffer()
		{
			return this.buffer;
		}

		public void WriteTo(System.IO.Stream stream)
		{
			ArrayCopier.yne(stream, this.buffer, 0, this.position);
			for (int i = 0; i < (this.pendingBits + 7 >> 3); i++)
			{
				stream.WriteByte((byte)(this.bitBuffer >> (i << 3)));
			}
		}

		public int GetLength()
		{
			// Pending bits round up to whole bytes: position 8 with 13 pending bits gives 8 + 2 =
			// 10.
			return this.position + (this.pendingBits + 7 >> 3);
		}

		public void WriteBits(int value, int bitCount)
		{
			if (bitCount <= 0)
			{
				return;
			}
			// With at most 32 bits per call, one flush leaves fewer than 32 bits pending, so the
			// shift fits in 64 bits. The value is not masked, so any bits above bitCount, or the
			// sign bits of a negative value, land in later positions.
			if (this.pendingBits >= 32)
			{
				this.FlushWord();
			}
			this.bitBuffer |= (long)((long)value << this.pendingBits);
			this.pendingBits += bitCount;
		}

		protected override void ReleaseManagedResources()
		{
			this.buffer.Dispose();
			base.ReleaseManagedResources();
		}

		private void FlushWord()
		{
			if (this.position + 4 > this.buffer.Count)
			{
				this.GrowBuffer();
			}
			BinaryHelpers2.WriteLittleEndianInt32(this.buffer, (int)this.bitBuffer, this.position);
			this.position += 4;
			this.bitBuffer >>= 32;
			this.pendingBits -= 32;
		}

		private void GrowBuffer()
		{
			this.buffer.ResizeBuffer(this.buffer.Count + 1024);
		}
    }
