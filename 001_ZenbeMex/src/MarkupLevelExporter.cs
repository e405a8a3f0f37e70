/*
 * Logs a data-loss warning and then writes the content of a custom markup element, using a writer
 * chosen by its markup level.
 */
using System;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class MarkupLevelExporter
{
	private readonly ChangeRecorder recorder;

	private readonly MarkupLevel markupLevel;

	private readonly RowFormat rowFormat;

	internal MarkupLevelExporter(ChangeRecorder recorder, MarkupLevel markupLevel)
		: this(recorder, markupLevel, null)
	{
	}

	internal MarkupLevelExporter(ChangeRecorder recorder, MarkupLevel markupLevel, RowFormat rowFormat)
	{
		this.recorder = recorder;
		this.markupLevel = markupLevel;
		this.rowFormat = rowFormat;
	}

	internal void Export(DocumentBuilder3 builder)
	{
		builder.davz(WarningType.DataLoss, WarningSource.Docx, "Unsupported markup type: custom.");
		TokenReader3 reader = builder.abfq();
		reader.aava();
		// Reads child elements until aaux reports the end of w:sdtContent. Elements whose aavj()
		// is sdtContent are skipped and all others are exported.
		while (reader.aaux("w:sdtContent"))
		{
			if (!(reader.aavj() == "sdtContent"))
			{
				ExportContent(builder);
			}
		}
	}

	private void ExportContent(DocumentBuilder3 builder)
	{
		// Row and Cell pass rowFormat, which is null when the two-argument constructor was used.
		// Any other level throws InvalidOperationException.
		switch (markupLevel)
		{
		case MarkupLevel.Inline:
			recorder.deau(builder);
			break;
		case MarkupLevel.Block:
			ServiceLocator.GetStateTracker().cmyr(builder);
			break;
		case MarkupLevel.Row:
			TableWriter4.WriteNode(builder, rowFormat);
			break;
		case MarkupLevel.Cell:
			CellWriter2.ProcessNode(builder, rowFormat);
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247567914));
		}
	}
}
