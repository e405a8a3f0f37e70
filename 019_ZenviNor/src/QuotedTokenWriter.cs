/// <summary>
/// Writes the string value between double quotes, preceded by one space when leadingSpace is true.
/// </summary>
internal sealed class QuotedTokenWriter : ValueBase2<string>
{
	public override void Write(FbxAsciiWriter writer, bool leadingSpace)
	{
		bool flag = leadingSpace;
		if (flag)
		{
			writer.WriteChar(' ');
		}
		writer.WriteChar('"');
		writer.WriteText(Value);
		writer.WriteChar('"');
	}
}
