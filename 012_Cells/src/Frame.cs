/// <summary>
/// Holds a frame's width, height, kind, pitch, channel count, a buffer, five further byte blocks, a
/// format code and three flags. Width, Height, Pitch, Channels and Format start at -1 until set.
/// ClearBuffer passes the buffer to ByteUtil.Fill with 0 and then drops the reference; it does
/// nothing when no buffer is held. The getters return the fields directly, so callers share the
/// same arrays rather than copies.
/// </summary>
sealed class Frame
{
	internal int Width = -1;

	internal int Height = -1;

	internal byte Kind;

	internal int Pitch = -1;

	internal int Channels = -1;

	internal byte[] Buffer;

	internal byte[] FirstBlock;

	internal byte[] SecondBlock;

	internal byte[] ThirdBlock;

	internal byte[] FourthBlock;

	internal byte[] FifthBlock;

	internal short Format = -1;

	internal bool HasExtra;

	internal bool IsReady;

	internal bool IsValid;

	internal void ClearBuffer()
	{
		if (Buffer != null)
		{
			ByteUtil.Fill(Buffer, 0);
			Buffer = null;
		}
	}

	public int GetWidth()
	{
		return Width;
	}

	public int GetHeight()
	{
		return Height;
	}

	public byte GetKind()
	{
		return Kind;
	}

	public int GetPitch()
	{
		return Pitch;
	}

	public int GetChannels()
	{
		return Channels;
	}

	public byte[] GetBuffer()
	{
		return Buffer;
	}

	public byte[] GetFirstBlock()
	{
		return FirstBlock;
	}

	public byte[] GetSecondBlock()
	{
		return SecondBlock;
	}

	public byte[] GetThirdBlock()
	{
		return ThirdBlock;
	}

	public byte[] GetFourthBlock()
	{
		return FourthBlock;
	}

	public byte[] GetFifthBlock()
	{
		return FifthBlock;
	}

	public bool ReadValid()
	{
		return IsValid;
	}
}
