/// <summary>
/// Supplies the opening and closing markers of a CDATA section.
/// </summary>
internal sealed class CdataWrapper : LabeledElement
{
	internal override string GetPrefix()
	{
		return "<![CDATA[";
	}

	internal override string GetSuffix()
	{
		return "]]>";
	}
}
