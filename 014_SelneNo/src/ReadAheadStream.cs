/// <summary>
/// ticclXsXYKOseY4 also passes when GetAvailableBytes() covers count. Read copies byte by byte
/// through ReadByte and, on a negative result, returns how many bytes it stored.
/// </summary>
internal abstract class ReadAheadStream : ByteArrayStream3
{
	protected abstract int GetAvailableBytes();

	public override bool ticclXsXYKOseY4(int count)
	{
		bool flag = base.ticclXsXYKOseY4(count);
		if (!flag)
		{
			return GetAvailableBytes() >= count;
		}
		return flag;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		for (int i = offset; i < offset + count; i++)
		{
			int num = base.ReadByte();
			if (num < 0)
			{
				return i - offset;
			}
			buffer[i] = (byte)num;
		}
		return count;
	}
}
