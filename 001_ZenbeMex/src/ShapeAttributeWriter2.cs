/// <summary>
/// Writes a node's common, standard and extended attributes, then turns two optional decimal
/// attributes into rule entries.
/// </summary>
internal sealed class ShapeAttributeWriter2 : AttributeWriterBase
{
	public ShapeAttributeWriter2()
	{
	}

	protected override void WriteShapeAttributes(IEditableNameTree d, AttributeBuilder e)
	{
		CommonAttributeWriter.Write(d, e);
		AttributeWriterBase.WriteStandardAttributes(d, e);
		AttributeWriterBase.WriteExtendedAttributes(d, e);
		Value2 firstValue = Value2.ParseDecimal(((INameTree)d).GetAttribute(StringTable.GetString(1247736765)));
		// A null result skips the attribute; otherwise the same value is added under two rule
		// names.
		if (firstValue != null)
		{
			e.Add(new RuleEntry(StringTable.GetString(1247618061), firstValue));
			e.Add(new RuleEntry(StringTable.GetString(1247615968), firstValue));
		}
		Value2 secondValue = Value2.ParseDecimal(((INameTree)d).GetAttribute(StringTable.GetString(1247736744)));
		if (secondValue != null)
		{
			e.Add(new RuleEntry(StringTable.GetString(1247615929), secondValue));
			e.Add(new RuleEntry(StringTable.GetString(1247615912), secondValue));
		}
	}
}
