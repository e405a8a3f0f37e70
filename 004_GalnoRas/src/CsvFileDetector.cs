/*
 * Recognises CSV input: Detect hands the stream to CsvParserState.IsCsv and, when it accepts,
 * reports a CSV FileInfo sized by the stream's length; otherwise it returns UnknownFileInfo.
 */
using GalnoRas.Parser.Options;

using System.Collections.Generic;
using System.IO;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

internal sealed partial class CsvFileDetector : FileTypeDetector7
{
	public override FileInfo Detect(Stream stream, LoadOptions loadOptions)
	{
		if (!CsvParserState.IsCsv(stream))
		 {
			return UnknownFileInfo;
		}
		FileType type = FileType.CSV;
		Stream stream2 = stream;
		// Length gives the size of the whole stream regardless of where IsCsv left the position,
		// and it throws on streams that do not support seeking.
		FileInfo result = new FileInfo(type, stream2.Length, false);
		return result;
	}

	private sealed partial class CsvParserState
	{
		private static readonly IList<int> knownDelimiters;
		private readonly int? delimiter;
		private readonly int? quote;
		private int? columnCount;
		private bool inQuotes;
		private bool quoteClosed;
		private int rowCount;
		private int fieldCount;
		private int position;
		private int lineCount;

		private CsvParserState()
		{
			this.delimiter = default(int?);
			this.quote = default(int?);
			this.inQuotes = false;
			this.quoteClosed = false;
			this.fieldCount = 0;
			this.position = 0;
			this.rowCount = 0;
		}
	}
}
