using System;
using SelneNo;

internal partial class LzwEncoder2 : EncoderBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="LzwEncoder2"/> class.
	/// </summary>
	/// <param name="advancedBufferProcessor">The buffer processor to use during image processing.</param>
	/// <param name="width">The width of original image.</param>
	/// <param name="colorTable">The color table.</param>
	/// <exception cref="ArgumentNullException">Buffer processor is null.</exception>
	protected LzwEncoder2(IAdvancedBufferProcessor advancedBufferProcessor, int width, int rowByteStep, BitOrder bitOrder, int initialCodeSize, IColorPalette colorTable, int varDataByteStep) : base(width, bitOrder, initialCodeSize, colorTable, varDataByteStep)
	{
		// Buffer reserves rao leading bytes (the length-prefix slot) ahead of up to 255 data
		// bytes.
		this.rao = 1;
		if (advancedBufferProcessor == null)
		{
			throw new ArgumentNullException("advancedBufferProcessor");
		}
		this.rap = advancedBufferProcessor;
		this.rao = rowByteStep;
		this.ccad = new byte[255 + this.rao];
		this.ccac = rowByteStep;
		this.ccae = this.ccad.Length;
	}

	/// <summary>
	/// Writes LZW compressed scan lines.
	/// </summary>
	/// <param name="lastRowIdx">The last index of the row.</param>
	public override void FlushCodes(int lastRowIdx)
	{
		// After the base flush, the end-of-information code is emitted before leftover bits are
		// drained.
		int d;
		base.FlushCodes(lastRowIdx);
		this.acmb(this.EoiCode);

		// ccac differing from rao means the block has pending data bytes that still need a header.
		if (this.ccac != this.rao)
		{
			
			// Leftover bits under 8 become one final byte, appended if room remains, else written
			// as its own block.
			if (this.ccab != 0)
			{
				if (this.ccac < this.ccae)
				{
					this.ccad[d = (this.ccac)] = (byte)(this.ccaa);
					this.ccac = d + 1;
					this.WriteBlockHeader(this.ccac - this.rao);
				}
				else
				{
					this.WriteBlockHeader(this.ccac - this.rao);
					this.WriteRemainingByte();
				}
			}
			else
			{
				this.WriteBlockHeader(this.ccac - this.rao);
			}
		}
		else if (this.ccab != 0)
		{
			this.WriteRemainingByte();
		}
		// A zero byte ends the block sequence; it must follow every data block.
		this.WriteBlockTerminator();
		this.rap.FinishRows(lastRowIdx);
	}

	/// <summary>
	/// Packs codes least significant bit first; whenever the block fills, it is written and the
	/// fill position returns to rao.
	/// </summary>
	protected override void WriteCode(int code)
	{
		code &= this.ccap();
		this.ccaa |= (int)code << this.ccab;
		this.ccab += this.ccan();
		while (this.ccab >= 8)
		{
			if (this.ccac < this.ccae)
			{
				this.ccad[this.ccac++] = (byte)(this.ccaa);
				this.ccaa >>= 8;
				this.ccab -= 8;
			}
			else
			{
				this.WriteBlockHeader(this.ccac - this.rao);
				this.ccac = this.rao;
			}
		}
	}

	/// <summary>
	/// This method are processing with byte array data.
	/// </summary>
	/// <param name="blockSize">Size of block in data.</param>
	protected virtual void WriteBlockHeader(int blockSize)
	{
		// The first byte holds the data length, so blockSize must be at most 255; blockSize + 1
		// bytes are passed on.
		this.ccad[0] = (byte)blockSize;
		this.rap.ProcessBuffer(this.ccad, blockSize + 1);
	}


	/// <summary>
	/// Writes the block terminator.
	/// </summary>
	protected virtual void WriteBlockTerminator()
	{
		this.rap.ProcessBuffer(new byte[1], 1);
	}

	/// <summary>
	/// This method performs clear buffers.
	/// </summary>
	protected override void Reset()
	{
		base.Reset();
		this.ccac = this.rao;
	}

	/// <summary>
	/// Writes the last partial byte, with a length prefix of 1 only when a prefix slot is in use.
	/// </summary>
	private void WriteRemainingByte()
	{
		byte[] temp;
		if (this.rao > 0)
		{
			temp = new byte[]
			{
				1,
				(byte)(this.ccaa)
			};
		}
		else
		{
			temp = new byte[]
			{
				(byte)(this.ccaa)
			};
		}
		this.rap.ProcessBuffer(temp, temp.Length);
	}
}
