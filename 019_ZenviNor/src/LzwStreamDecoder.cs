/*
 * Reads variable-width codes from blocks made of a length byte followed by that many data bytes.
 * ReadDataBlock puts the length at ardr[0] and the data after it. ReadCode gathers buffer bytes
 * into ards, lowest bits first, and takes the low zmn() bits as each code. When the code width
 * changes, ResetCodeMask must rebuild the mask ardv.
 */
using ZenviNor;
using System;

internal partial class LzwStreamDecoder : BlockDecoderBase
{
	public LzwStreamDecoder(StreamContainer input, int bits) : this(input, bits, default(DecoderFlags), 1)
	{
	}

	protected LzwStreamDecoder(StreamContainer input, int bits, DecoderFlags eof, int initialDataSize) : base(bits, eof)
	{
		if (input == null)
		{
			throw new ArgumentNullException(ResourceStrings.uvc(-646713513));
		}
		this.ardq = input;
		this.ardp = initialDataSize;
		// The buffer has room for a 255-byte block after the ardp reserved bytes.
		this.ardr = new byte[255 + this.ardp];
		this.ardv = (1 << this.zmn()) - 1;
		// Setting the read position equal to the end marks the buffer as empty, so the first
		// ReadCode reads a block.
		this.ardw = this.ardp;
		this.ardu = this.ardp;
	}

	protected byte[] GetWorkBuffer()
	{
		byte[] result = this.ardr;
		return result;
	}

	protected void SetWorkBuffer(byte[] buffer)
	{
		this.ardr = buffer;
	}

	protected StreamContainer GetSourceStream()
	{
		StreamContainer result = this.ardq;
		return result;
	}

	protected override ReadResult ReadCode()
	{
		ReadResult result = default(ReadResult);
		result.zll = true;
		int num = this.zmj();
		while (this.ardt < this.zmn())
		{
			if (this.ardu < this.ardw)
			{
				// Each new byte goes above the bits already held: with 3 bits held, it fills bits
				// 3 to 10.
				this.ards = ((int)this.ardr[this.ardu++] << this.ardt | this.ards);
				this.ardt += 8;
			}
			else
			{
				ReadResult block = this.ReadDataBlock();
				bool flag = !block.zll;
				if (flag)
				{
					return block;
				}
				this.ardw = block.zlm;
				// A zero-length block ends the data, and the returned code then keeps the zmj()
				// value.
				bool flag2 = this.ardw <= 0;
				if (flag2)
				{
					break;
				}
				this.ardw = this.ardw + this.ardp;
				this.ardu = this.ardp;
			}
		}
		bool flag3 = this.ardw > 0;
		if (flag3)
		{
			num = this.ards & this.ardv;
			this.ards >>= this.zmn();
			this.ardt -= this.zmn();
		}
		result.zlm = num;
		return result;
	}

	protected override void ResetCodeMask()
	{
		this.ardv = (1 << this.zmn()) - 1;
	}

	protected virtual ReadResult ReadDataBlock()
	{
		ReadResult result;
		// A missing length byte or a short block gives a failure result, which ReadCode passes on
		// unchanged.
		bool flag = this.ardq.Read(this.ardr, 0, 1) != 1;
		if (flag)
		{
			ReadResult failure = default(ReadResult);
			failure.zll = false;
			failure.zln = ResourceStrings.uvc(-646713510);
			result = failure;
		}
		else
		{
			int num = (int)this.ardr[0];
			bool flag2 = this.ardq.Read(this.ardr, 1, num) == num;
			ReadResult block;
			if (flag2)
			{
				block = default(ReadResult);
				block.zll = true;
				block.zlm = num;
			}
			else
			{
				ReadResult failure = default(ReadResult);
				failure.zll = false;
				failure.zln = ResourceStrings.uvc(-646713510);
				block = failure;
			}
			result = block;
		}
		return result;
	}
}
