using System;

internal sealed class FontNameRecord2 : Chunk
{
	private string storedValue;

	private string storedName;

	public string GetValue()
	{
		return storedValue;
	}

	public void SetValue(string value)
	{
		storedValue = value;
	}

	public string GetName()
	{
		return storedName;
	}

	public void SetName(string name)
	{
		storedName = name;
	}

	/// <summary>
	/// Layout: a 4-byte big-endian tag, the name as UTF-16 code units, one zero byte, then the
	/// value; neither string may be null. Each character takes 2 bytes in machine byte order, so
	/// "ab" adds 4 bytes.
	/// </summary>
	protected override byte[] GetBytes()
	{
		int num = storedName.Length * 2;
		int num2 = storedValue.Length * 2;
		byte[] array = new byte[4 + num + 1 + num2];
		BigEndianConverter.WriteUInt32BigEndian(1950701684u, array, 0);
		int num3 = 4;
		Buffer.BlockCopy(storedName.ToCharArray(), 0, array, num3, num);
		num3 += num;
		array[num3++] = 0;
		Buffer.BlockCopy(storedValue.ToCharArray(), 0, array, num3, num2);
		return array;
	}
}
