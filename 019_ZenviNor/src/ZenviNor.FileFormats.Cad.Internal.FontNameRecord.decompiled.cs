/// <summary>
/// Holds one font-name element. When a name is set, Accept turns it into a string and removes it
/// from the state's PackageLoader. WriteValue keeps only holders whose payload is FontName.
/// WriteMarker writes the element followed by byte 85, the same code that GetName formats.
/// </summary>
internal sealed class FontNameRecord : RecordBase4
{
	private ElementHolder2 fontName;

	public override void Accept(IDocumentState state)
	{
		if (fontName != null)
		{
			string value = RecordBase4.GetString(fontName);
			PackageLoader loader = (PackageLoader)state.__n57a5f37b9bcbdab2fdebde35();
			loader.Remove(value);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return RecordBase4.ToHexString(85);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(fontName, writer);
		writer.WriteByte(85);
	}

	protected internal override void WriteValue(ElementHolder2 value)
	{
		if (value.GetPayload() == PrintCommand.FontName)
		{
			fontName = value;
		}
	}

	public ElementHolder2 GetFontName()
	{
		return fontName;
	}

	public void SetFontName(ElementHolder2 value)
	{
		fontName = value;
	}
}
