/// <summary>
/// Builds record 1077 from the source's two texts, writing each non-null one in order with
/// BinaryCodec.WriteString at twice its length plus four bytes; for "ab" and null, Data is 8 bytes.
/// </summary>
internal sealed class StringPairRecord : RecordBase3
{
	internal StringPairRecord(HeaderSource2 source)
	{
		RecordId = 1077;
		string text = source.GetFirstText();
		int num = 0;
		if (text != null)
		{
			num += text.Length * 2 + 4;
		}
		text = source.GetSecondText();
		if (text != null)
		{
			num += text.Length * 2 + 4;
		}
		Data = new byte[num];
		int num2 = 0;
		text = source.GetFirstText();
		if (text != null)
		{
			num2 = BinaryCodec.WriteString(Data, num2, text);
		}
		text = source.GetSecondText();
		if (text != null)
		{
			num2 = BinaryCodec.WriteString(Data, num2, text);
		}
	}
}
