/// <summary>
/// Reads a sequence of child elements from the writer's reader, after first issuing a data-loss
/// warning. Each element is sent to the reader that matches the markup level fixed at construction.
/// One element name is skipped.
/// </summary>
internal sealed class MarkupContentReader {
	private readonly TokenVisitor tokenVisitor;

	private readonly ZenbeMex.Markup.MarkupLevel markupLevel;

	private readonly TableProperties tableProperties;

	/// <summary>
	/// Row and Cell levels given this constructor pass a null table-properties value on.
	/// </summary>
	internal MarkupContentReader(TokenVisitor visitor, ZenbeMex.Markup.MarkupLevel level)
		: this(visitor, level, null)
	{
	}

	internal MarkupContentReader(TokenVisitor visitor, ZenbeMex.Markup.MarkupLevel level, TableProperties properties)
	{
		tokenVisitor = visitor;
		markupLevel = level;
		tableProperties = properties;
	}

	internal void ReadContent(DocumentWriter3 writer)
	{
		writer.Warn(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Docx, StringTable2.Lookup(-2076335487));
		ReaderBase2 reader = writer.GetReader();
		reader.MoveToElement();
		while (reader.ReadNextElement(StringTable2.Lookup(-2076357010)))
		{
			if (!(reader.GetLocalName() == StringTable2.Lookup(-2076357000)))
			{
				ReadElement(writer);
			}
		}
	}

	private void ReadElement(DocumentWriter3 writer)
	{
		switch (markupLevel)
		{
		case ZenbeMex.Markup.MarkupLevel.Inline:
			tokenVisitor.ReadInline(writer);
			break;
		case ZenbeMex.Markup.MarkupLevel.Block:
			BlockWriterFactory.GetInstance().ReadBlock(writer);
			break;
		case ZenbeMex.Markup.MarkupLevel.Row:
			FieldHandler2.ReadRow(writer, tableProperties);
			break;
		case ZenbeMex.Markup.MarkupLevel.Cell:
			ElementDispatcher.DispatchElement(writer, tableProperties);
			break;
		default:
			// Any other level throws InvalidOperationException.
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076356962));
		}
	}
}
