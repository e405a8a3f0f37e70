/// <summary>
/// Writes its ByteCharacter value as text; the flag argument is ignored.
/// </summary>
internal sealed class StringValueWriter : ValueBase2<ByteCharacter>
{
	public override void Write(FbxAsciiWriter writer, bool flag)
	{
		ByteCharacter value = Value;
		writer.WriteText(value.ToString());
	}
}
