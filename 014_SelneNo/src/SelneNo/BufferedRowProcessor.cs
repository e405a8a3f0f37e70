/*
 * Packs variable-width compression codes into length-prefixed blocks of up to 255 data bytes and
 * hands each block to an IAdvancedBufferProcessor. WriteBits fills bitBuffer least significant bit
 * first and moves whole bytes into blockBuffer, sending the block whenever it is full. Configure
 * writes the EoiCode, flushes leftover bytes and bits, sends a one-byte zero terminator and only
 * then calls FinishRows.
 */
using SelneNo;
using System;
namespace SelneNo
{
	internal partial class BufferedRowProcessor : LzwEncoderBase
	{
		protected BufferedRowProcessor(SelneNo.IAdvancedBufferProcessor processor, int bitDepth, int headerSize, EncoderKind kind, int width, SelneNo.IColorPalette palette, int height) : base(bitDepth, kind, width, palette, height)
		{
			this.blockHeaderSize = 1;
			if (processor == null)
			{
				throw new System.ArgumentNullException(StringDecoder.DecodeString(312531421));
			}
			this.bufferProcessor = processor;
			this.blockHeaderSize = headerSize;
			// The buffer has room for the header plus 255 data bytes, and writing starts just past
			// the header.
			this.blockBuffer = new byte[255 + this.blockHeaderSize];
			this.bufferPosition = this.blockHeaderSize;
			this.blockBufferLength = this.blockBuffer.Length;
		}
		public override void Configure(int rowCount)
		{
			base.Configure(rowCount);
			this.WriteCode(this.EoiCode);
			// A partly filled block may still have room for the final partial byte; if it is full,
			// the block goes first and the byte follows as its own block.
			if (this.bufferPosition != this.blockHeaderSize)
			{
				if (this.bitCount != 0)
				{
					if (this.bufferPosition < this.blockBufferLength)
					{
						this.blockBuffer[this.bufferPosition++] = (byte)this.bitBuffer;
						this.WriteBlockHeader(this.bufferPosition - this.blockHeaderSize);
					}
					else
					{
						this.WriteBlockHeader(this.bufferPosition - this.blockHeaderSize);
						this.FlushPartialByte();
					}
				}
				else
				{
					this.WriteBlockHeader(this.bufferPosition - this.blockHeaderSize);
				}
			}
			else
			{
				if (this.bitCount != 0)
				{
					this.FlushPartialByte();
				}
			}
			// The terminator block is a single zero byte and must follow all code data, before
			// FinishRows.
			this.WriteEndBlock();
			this.bufferProcessor.FinishRows(rowCount);
		}
		protected override void WriteBits(int code)
		{
			code &= this.GetCodeMask();
			// New code bits sit above the bits still pending; with 9-bit codes and 0 pending bits,
			// one byte is emitted and 1 bit stays.
			this.bitBuffer |= code << this.bitCount;
			this.bitCount += this.GetCodeSize();
			while (this.bitCount >= 8)
			{
				// A full block is sent and reset, then the loop retries the same byte without
				// consuming any bits.
				if (this.bufferPosition >= this.blockBufferLength)
				{
					this.WriteBlockHeader(this.bufferPosition - this.blockHeaderSize);
					this.bufferPosition = this.blockHeaderSize;
					continue;
				}
				this.blockBuffer[this.bufferPosition++] = (byte)this.bitBuffer;
				this.bitBuffer >>= 8;
				this.bitCount -= 8;
			}
		}
		protected virtual void WriteBlockHeader(int length)
		{
			// The length counts data bytes, at most 255, so it fits the single header byte.
			this.blockBuffer[0] = (byte)length;
			this.bufferProcessor.ProcessBuffer(this.blockBuffer, length + 1);
		}
		protected virtual void WriteEndBlock()
		{
			this.bufferProcessor.ProcessBuffer(new byte[1], 1);
		}
		protected override void ResetCodeTable()
		{
			base.ResetCodeTable();
			if (this.bufferPosition != this.blockHeaderSize)
			{
				this.WriteBlockHeader(this.bufferPosition - this.blockHeaderSize);
			}
			this.bufferPosition = this.blockHeaderSize;
		}
		/// <summary>
		/// Sends the leftover bits as one byte, wrapped in a one-byte block when headers are used.
		/// </summary>
		private void FlushPartialByte()
		{
			byte[] array;
			if (this.blockHeaderSize > 0)
			{
				array = new byte[2];
				array[0] = 1;
				array[1] = (byte)this.bitBuffer;
			}
			else
			{
				array = new byte[1];
				array[0] = (byte)this.bitBuffer;
			}
			this.bufferProcessor.ProcessBuffer(array, array.Length);
		}
	}
}
