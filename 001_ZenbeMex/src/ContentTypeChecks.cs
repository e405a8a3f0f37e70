/// <summary>
/// Classifies the notes story of a SourceAdapter by testing its daoy() value against
/// CharContext.daoa, daob, daoc or daod through daox. Each SourceAdapter overload forwards
/// GetNotesStory() to one CharContext test. IsFooterNode, IsCommentNode, IsFootnoteNode and
/// IsEndnoteNode therefore give the same answers as IsHeaderType, IsFirstPageType, IsEvenPageType
/// and IsOddPageType.
/// </summary>
internal abstract class ContentTypeChecks {
	public static bool IsBookmarkNode(SourceAdapter source) {
		// Unlike the other checks, this calls daow() on the notes story instead of comparing a
		// CharContext value.
		var result = source.GetNotesStory().daow();
		return result;
	}

	public static bool IsHeaderType(CharContext context) {
		var result = CharContext.daoa.daox(context.daoy());
		return result;
	}

	public static bool IsFooterNode(SourceAdapter source) {
		return IsHeaderType(source.GetNotesStory());
	}

	public static bool IsFirstPageType(CharContext context) {
		var result = CharContext.daob.daox(context.daoy());
		return result;
	}

	public static bool IsCommentNode(SourceAdapter source) {
		return IsFirstPageType(source.GetNotesStory());
	}

	public static bool IsEvenPageType(CharContext context) {
		var result = CharContext.daoc.daox(context.daoy());
		return result;
	}

	public static bool IsFootnoteNode(SourceAdapter source) {
		return IsEvenPageType(source.GetNotesStory());
	}

	public static bool IsOddPageType(CharContext context) {
		var result = CharContext.daod.daox(context.daoy());
		return result;
	}

	public static bool IsEndnoteNode(SourceAdapter source) {
		return IsOddPageType(source.GetNotesStory());
	}

	public static byte[] ReadNodeBytes(SourceAdapter source, int count) {
		Document4 document = source.GetDocument();
		IBinaryWriter writer = document.ceys();
		int position = document.ceyx();
		// The payload is cezc() and cexw() joined by bxfz, written at the ceyx() position with
		// count passed through.
		byte[] data = ArrayComparer.bxfz(document.cezc(), document.cexw());
		return writer.WriteNamedSegment(position, StringTable.cgza(1246219648), data, count).ToBytes();
	}
}
