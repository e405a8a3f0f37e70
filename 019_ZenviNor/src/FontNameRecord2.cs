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
	/// Layout: a 4-byte big-endian tag, the name as Latin-1 (ISO-8859-1), one zero byte, then the
	/// value; neither string may be null. Each character takes 1 byte, so "ab" adds 2 bytes.
	/// </summary>
	protected override byte[] GetBytes()
	{
		int num = storedName.Length;
		int num2 = storedValue.Length;
		byte[] array = new byte[4 + num + 1 + num2];
		BigEndianConverter.WriteUInt32BigEndian(1950701684u, array, 0);
		int num3 = 4;
		System.Text.Encoding.GetEncoding(28591).GetBytes(storedName, 0, storedName.Length, array, num3);
		num3 += num;
		array[num3++] = 0;
		System.Text.Encoding.GetEncoding(28591).GetBytes(storedValue, 0, storedValue.Length, array, num3);
		return array;
	}
}
