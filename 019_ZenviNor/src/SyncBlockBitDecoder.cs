using System;

/// <summary>
/// Reads variable-length codes from length-prefixed data sub-blocks of a shared stream.
/// </summary>
internal class SyncBlockBitDecoder : SyncDecoderBase
{
	private ZenviNor.StreamContainer _input;
	private long _position;
	private int _numBitsMin;
	private byte[] _cur;
	private int _curLen;
	private int _curPtr;
	private int _bitbuf;
	private int _bitPos;

	/// <summary>
	/// Initializes a new instance of the <see cref="SyncBlockBitDecoder"/> class.
	/// </summary>
	/// <param name="inStream">The input stream.</param>
	/// <param name="codeSize">The code size.</param>
	public SyncBlockBitDecoder(ZenviNor.StreamContainer inStream, int codeSize)
		: this(inStream, codeSize, SyncDecodeMode.Default, 1)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SyncBlockBitDecoder"/> class.
	/// </summary>
	/// <param name="inStream">The input stream.</param>
	/// <param name="codeSize">The code size.</param>
	/// <param name="mode">The decode mode.</param>
	/// <param name="min">The buffer header offset.</param>
	protected SyncBlockBitDecoder(ZenviNor.StreamContainer inStream, int codeSize, SyncDecodeMode mode, int min) : base(codeSize, mode)
	{
		// The position is recorded under the stream's lock. Every sub-block read seeks back to it,
		// so other users of the shared stream cannot move this decoder's read point.
		this._position = 0L;
		if (inStream == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778398720));
		}

		lock (inStream.SyncRoot)
		{
			this._input = inStream;
			this._position = this._input.Position;
		}

		this._numBitsMin = min;
		this._cur = new byte[255 + this._numBitsMin];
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
	protected override SyncBlockResult ReadBlock()
	{
		SyncBlockResult pkg;
		int b;
		SyncBlockResult result;

		result = new SyncBlockResult();
		result.IsSuccess = true;
		b = this.GetOldCode();
		while (this._bitPos < this.GetCodeSize())
		{
			// Check to see if we have data left in the buffer.
			if (this._curPtr < this._curLen)
			{
				// Bits are collected least-significant first. A code is taken only after at least
				// codeSize bits are held.
				this._bitbuf |= this._cur[this._curPtr++] << this._bitPos;
				this._bitPos += 8;
			}
			else
			{
				pkg = this.ReadSubBlock();
				if (!pkg.IsSuccess)
				{
					return pkg;
				}

				this._curLen = pkg.Data;
				// A zero-length sub-block ends the data, and the old code is returned as it is.
				if (this._curLen <= 0)
				{
					break;
				}

				// Data bytes start after the one-byte length header.
				this._curLen += this._numBitsMin;
				this._curPtr = this._numBitsMin;
			}
		}

		if (this._curLen > 0)
		{
			b = this._bitbuf & this.GetCodeMask();
			this._bitbuf >>= this.GetCodeSize();
			this._bitPos -= this.GetCodeSize();
		}

		result.Data = b;
		return result;
	}

	/// <summary>
	/// Reads the next data sub-block at the remembered stream position.
	/// </summary>
	/// <returns>The read result.</returns>
	protected virtual SyncBlockResult ReadSubBlock()
	{
		int cnt;
		SyncBlockResult result;

		result = new SyncBlockResult();
		result.IsSuccess = false;
		// Seeking, reading and saving the position happen under one lock, so a read from another
		// thread cannot come between them.
		lock (this._input.SyncRoot)
		{
			try
			{
				this._input.Position = this._position;

				// Read the size of the next data block.
				if (this._input.Read(this._cur, 0, 1) != 1)
				{
					// Unexpected end of stream.
					result.ErrorMessage = ResourceStrings.GetString(1778730429);
				}
				else
				{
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
			}
			finally
			{
				// The position is saved even on a short read, so the next call resumes at the
				// place where this read stopped.
				this._position = this._input.Position;
			}
		}

		return result;
	}
}
