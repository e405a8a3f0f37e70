using System;

/// <summary>
/// Reads variable-length codes from length-prefixed data sub-blocks.
/// </summary>
internal class BlockBitDecoder : BlockDecoderBase
{
	private ZenviNor.StreamContainer _input;
	private int _numBitsMin;
	private byte[] _cur;
	private int _nBits;
	private int _curLen;
	private int _curPtr;
	private int _bitbuf;
	private int _bitPos;

	/// <summary>
	/// Initializes a new instance of the <see cref="BlockBitDecoder"/> class.
	/// </summary>
	/// <param name="inStream">The input stream.</param>
	/// <param name="codeSize">The code size.</param>
	public BlockBitDecoder(ZenviNor.StreamContainer inStream, int codeSize)
		: this(inStream, codeSize, DecodeMode.Default, 1)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BlockBitDecoder"/> class.
	/// </summary>
	/// <param name="inStream">The input stream.</param>
	/// <param name="codeSize">The code size.</param>
	/// <param name="mode">The decode mode.</param>
	/// <param name="min">The buffer header offset.</param>
	protected BlockBitDecoder(ZenviNor.StreamContainer inStream, int codeSize, DecodeMode mode, int min) : base(codeSize, mode)
	{
		if (inStream == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778730422));
		}

		this._input = inStream;
		this._numBitsMin = min;
		// One length byte plus at most 255 data bytes fit, because the length prefix is a single
		// byte.
		this._cur = new byte[255 + this._numBitsMin];
		// Mask of the low codeSize bits; for a code size of 9 this is 511 (0x1FF).
		this._nBits = (1 << this.GetCodeSize()) - 1;
		// Length and pointer start equal, so the first ReadBlock call always fetches a sub-block
		// before taking any bits.
		this._curLen = this._numBitsMin;
		this._curPtr = this._numBitsMin;
	}

	/// <summary>
	/// Gets the buffer.
	/// </summary>
	/// <returns>The buffer.</returns>
	protected byte[] GetBuffer()
	{
		byte[] tmp_cur = this._cur;
		return tmp_cur;
	}

	/// <summary>
	/// Sets the buffer.
	/// </summary>
	/// <param name="value">The value.</param>
	protected void SetBuffer(byte[] value) { this._cur = value; }

	/// <summary>
	/// Gets the input.
	/// </summary>
	/// <returns>input</returns>
	protected ZenviNor.StreamContainer GetStream()
	{
		ZenviNor.StreamContainer tmp_input = this._input;
		return tmp_input;
	}

	/// <summary>
	/// Reads the next code.
	/// </summary>
	/// <returns>The read result.</returns>
	protected override BlockResult ReadBlock()
	{
		BlockResult pkg;
		int b;
		BlockResult result;

		result = new BlockResult();
		result.IsSuccess = true;
		b = this.GetOldCode();
		// Bits are gathered least-significant first. Each byte is placed above the bits already
		// held until one whole code is available.
		while (this._bitPos < this.GetCodeSize())
		{
			// Check to see if we have data left in the buffer.
			if (this._curPtr < this._curLen)
			{
				this._bitbuf |= this._cur[this._curPtr++] << this._bitPos; //store the next byte on the right of _bitbuf
				this._bitPos += 8;
			}
			else
			{
				pkg = this.ReadSubBlock();
				if (!pkg.IsSuccess)
				{
					return pkg;
				}

				// A zero-length sub-block ends the data. The loop stops and the previous code from
				// GetOldCode is returned unchanged.
				this._curLen = pkg.Data;
				if (this._curLen <= 0)
				{
					break;
				}

				// Data begins after the length byte, so the pointer and the end are both shifted
				// by the header offset.
				this._curLen += this._numBitsMin;
				this._curPtr = this._numBitsMin;
			}
		}

		// When the data has ended, no bits are consumed, so repeated calls keep returning the old
		// code.
		if (this._curLen > 0)
		{
			b = this._bitbuf & this._nBits;
			this._bitbuf >>= this.GetCodeSize();
			this._bitPos -= this.GetCodeSize();
		}

		result.Data = b;
		return result;
	}

	/// <summary>
	/// Reads the next data sub-block.
	/// </summary>
	/// <returns>The read result.</returns>
	protected virtual BlockResult ReadSubBlock()
	{
		int cnt;
		BlockResult result;

		result = new BlockResult();
		result.IsSuccess = false;

		// Read the size of the next data block.
		if (this._input.Read(this._cur, 0, 1) != 1)
		{
			// Unexpected end of stream.
			result.ErrorMessage = ResourceStrings.GetString(1778730429);
		}
		else
		{
			// The length byte is read into slot 0 of the same buffer, and the data follows it from
			// index 1.
			cnt = this._cur[0];
			if (this._input.Read(this._cur, 1, cnt) == cnt)
			{
				result.IsSuccess = true;
				result.Data = cnt;
			}
			else
			{
				// Unexpected end of stream.
				result.ErrorMessage = ResourceStrings.GetString(1778730429);
			}
		}

		return result;
	}

	/// <inheritdoc />
	protected override void ResetMask() { this._nBits = (1 << this.GetCodeSize()) - 1; }
}
