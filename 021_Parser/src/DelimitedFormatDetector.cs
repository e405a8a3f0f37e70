/*
 * Classifies a stream as delimited text from the delimiter code that ParserState.aab returns for
 * it. Zero gives the unknown result, tab gives GARVIRA and any other code gives CSV, each
 * reporting the stream's full length.
 */
using System.Collections.Generic;
internal sealed partial class DelimitedFormatDetector : FileSignatureDetector {
	private sealed partial class ParserState {
		private static readonly System.Collections.Generic.IList<int> candidateDelimiters;
		private readonly int? firstLimit;
		private readonly int? secondLimit;
		private int? columnCount;
		private bool inQuotes;
		private bool afterQuote;
		private int lineCount;
		private int fieldCount;
		private int delimiterCount;
		private int charCount;
		#region Constructors
		/// <summary>
		/// Both limits start unset, and the quote flags and counters start cleared; columnCount and
		/// charCount keep their defaults of null and zero.
		/// </summary>
		private ParserState() {
			firstLimit = null;
			secondLimit = null;
			inQuotes = false;
			afterQuote = false;
			fieldCount = 0;
			delimiterCount = 0;
			lineCount = 0;
		}
		#endregion
	}
	#region Public methods
	public override GalnoRas.Parser.Options.FileInfo GetFileInfo(System.IO.Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions) {
		int delimiter = ParserState.aab(stream);
		if(delimiter == 0) {
			return FileSignatureDetector.UnknownFileInfo;
		} 
		// 9 is the tab character, so tab-separated input becomes GARVIRA and any other delimiter
		// becomes CSV.
		if(delimiter == 9) {
			return new GalnoRas.Parser.Options.FileInfo(GalnoRas.Parser.Options.FileType.GARVIRA, stream.Length, false);
		} 
		return new GalnoRas.Parser.Options.FileInfo(GalnoRas.Parser.Options.FileType.CSV, stream.Length, false);
	}
	#endregion
}
