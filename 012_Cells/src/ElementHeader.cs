/// <summary>
/// Builds record 2093 with four leading bytes, then the binding name when present; a
/// three-character name gives 4 + 6 + 4 = 14 body bytes.
/// </summary>
internal sealed class ElementHeader : RecordBase3
{
	internal ElementHeader(SheetBinding binding)
	{
		this.typeCode = 2093;
		int size = 4;
		string name = binding.GetName();
		if (name != null)
		{
			size += name.Length * 2 + 4;
		}
		this.bodyBytes = new byte[size];
		int offset = 4;
		if (name != null)
		{
			offset = BinaryCodec.WriteString(this.bodyBytes, offset, name);
		}
	}
}
