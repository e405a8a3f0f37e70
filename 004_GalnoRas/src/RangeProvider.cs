using System.Linq;

/// <summary>
/// Provides the text range covered by a sequence of items.
/// </summary>
internal sealed class RangeProvider : SequenceCursor2<SourceNamedItem>, IContentProvider3
{
	/// <summary>
	/// Gets the text from the start of the first item to the end of the last item.
	/// </summary>
	public SubString Source()
	{
		// An empty sequence throws here. The text comes from the first item and only the end index
		// from the last, so all items must share one base string.
		string text = GetSource()[0].Source().BaseString();
		int start = GetSource()[0].Source().StartIndexOf();
		return SubString.CreateBetween(text, start, GetSource()[GetSource().Count - 1].Source().EndIndex());
	}
}
