/// <summary>
/// Decodes a byte blob into a string property record. Empty data gives an empty string and anything
/// else is read as byte-swapped Unicode. GetVersion reports a fixed value.
/// </summary>
[StringValue]
internal sealed class ObjectFactory6 : IBlobDecoder
{
	public int GetVersion()
	{
		return 1045;
	}

	public BinaryRecord Decode(byte[] data)
	{
		StringPropertyRecord descString = new StringPropertyRecord();
		if (data.Length == 0)
		{
			descString.SetText(string.Empty);
		}
		else
		{
			descString.SetText(PsdStreamHelper.ReadSwappedUnicode(data));
		}
		return descString;
	}
}
