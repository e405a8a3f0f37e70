/// <summary>
/// Writes a ReportModel as a single-root markup document: header values, an optional entry list, an
/// info block, then an optional schema block and any raw extra markup. WriteInfo sets hasSchema as
/// it runs, so it must come before the schema check. Booleans are written as one of two fixed
/// strings.
/// </summary>
internal sealed class SettingsXmlWriter : WriterBase3
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ReportModel model;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool hasSchema;

	internal SettingsXmlWriter(ReportModel model)
	{
		this.model = model;
	}

	/// <summary>
	/// The writer is closed at the end, so nothing more can be written to it after this call.
	/// </summary>
	internal override void WriteDocument(MarkupWriter writer)
	{
		writer.WriteStartDocument(true);
		writer.WriteStartElement(StringPool.Lookup(-187974890));
		this.WriteHeader(writer);
		this.WriteEntries(writer);
		this.WriteInfo(writer);
		if (this.hasSchema)
		{
			this.WriteSchema(writer);
		}
		if (!this.IsEmpty(this.model.Extra))
		{
			// Extra goes through WriteRaw rather than as element text.
			writer.WriteRaw(this.model.Extra);
		}
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Close();
	}

	private void WriteSchema(MarkupWriter writer)
	{
		SchemaInfo schema = this.model.Schema;
		writer.WriteStartElement(StringPool.Lookup(-187974668));
		writer.WriteElementString(StringPool.Lookup(-188013266), ColorCodec.ToName(schema.Kind));
		writer.WriteElementString(StringPool.Lookup(-187707662), ColorCodec.ToName(schema.Alignment));
		writer.WriteElementString(StringPool.Lookup(-187747854), schema.Name);
		writer.WriteElementString(StringPool.Lookup(-187814443), schema.Location);
		writer.WriteElementString(StringPool.Lookup(-187974706), schema.Enabled ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
		DataWriter.WriteData(writer, schema.Settings, true);
		writer.WriteEndElement();
	}

	private void WriteInfo(MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188007227));
		InfoBlock info = this.model.Info;
		string value = info.Visible ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598);
		writer.WriteElementString(StringPool.Lookup(-187974696), value);
		writer.WriteElementString(StringPool.Lookup(-187974721), ColorCodec.ToName(info.Color));
		writer.WriteElementString(StringPool.Lookup(-187974765), ColorCodec.ToName(info.Style));
		writer.WriteElementString(StringPool.Lookup(-187990107), ColorCodec.ToName(info.Position));
		// Custom operators get a fixed name; others take theirs from CellLinker.
		if (info.Operator == OperatorKind.Custom)
		{
			writer.WriteElementString(StringPool.Lookup(-187975062), StringPool.Lookup(-187856344));
		}
		else
		{
			writer.WriteElementString(StringPool.Lookup(-187975062), CellLinker.GetName(info.Operator));
		}
		this.hasSchema = EnumCodec.HasSchema(info.Operator);
		// Operators with a schema skip the primary section, as does a null Primary; the secondary
		// section is always written.
		if (!this.hasSchema)
		{
			if (info.Primary != null)
			{
				this.WriteSection(writer, info.Primary, StringPool.Lookup(-187975099));
			}
		}
		this.WriteSection(writer, info.Secondary, StringPool.Lookup(-187975083));
		if (!this.IsEmpty(info.Extra))
		{
			writer.WriteRaw(info.Extra);
		}
		writer.WriteEndElement();
	}

	private void WriteSection(MarkupWriter writer, Section3 section, string name)
	{
		writer.WriteStartElement(name);
		writer.WriteElementString(StringPool.Lookup(-187994035), EnumCodec.ToText(section.Mode));
		writer.WriteElementString(StringPool.Lookup(-187994062), EnumCodec.ToText(section.Alignment));
		writer.WriteEndElement();
	}

	private void WriteEntries(MarkupWriter writer)
	{
		// The list element is omitted when there are no entries.
		int count = this.model.GetEntries().Count;
		if (count > 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-187899714));
			for (int i = 0; i < count; i++)
			{
				writer.WriteStartElement(StringPool.Lookup(-188001823));
				writer.WriteElementString(StringPool.Lookup(-188001808), ColorCodec.ToName(this.model.GetEntries()[i].GetKind()));
				writer.WriteElementString(StringPool.Lookup(-187747854), this.NormalizeText(this.model.GetEntries()[i].GetText()));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	private bool IsEmpty(string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>
	/// Turns null into an empty string so the element is still written, with no content.
	/// </summary>
	private string NormalizeText(string text)
	{
		if (!this.IsEmpty(text))
		{
			return text;
		}
		return string.Empty;
	}

	private void WriteHeader(MarkupWriter writer)
	{
		// The same Defaults2.Version value fills both of the first two elements.
		writer.WriteElementString(StringPool.Lookup(-187696177), Defaults2.Version);
		writer.WriteElementString(StringPool.Lookup(-188009872), Defaults2.Version);
		writer.WriteElementString(StringPool.Lookup(-187747854), this.NormalizeText(this.model.Title));
		writer.WriteElementString(StringPool.Lookup(-188009928), this.NormalizeText(this.model.Description));
	}
}
