using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a result of text search.
	/// </summary>
	[ComVisible(false)]
	public sealed class SearchResult
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SearchResult"/> class.
		/// </summary>
		/// <param name="position">The position of text in a document text.</param>
		/// <param name="text">The text.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <param name="leftHighlightItem">The left highlight item.</param>
		/// <param name="rightHighlightItem">The right highlight item.</param>
		/// <exception cref="System.ArgumentOutOfRangeException"><paramref name="position" /> is less then 0.</exception>
		internal SearchResult(int position, string text, int? pageIndex, HighlightItem leftHighlightItem, HighlightItem rightHighlightItem)
		{
			// Position is an offset into the document text, and zero is valid. The constructor is
			// internal, so results are only created inside this library.
			if (position < 0)
				throw new ArgumentOutOfRangeException("position");
			Position = position;
			// Null text becomes empty, so Text is never null.
			Text = text ?? (string.Empty);
			PageIndex = pageIndex;
			// Highlight items are stored as given and are not checked, so either may be null.
			LeftHighlightItem = leftHighlightItem;
			RightHighlightItem = rightHighlightItem;
		}

		/// <summary>
		/// Gets the position of text in a document text.
		/// </summary>
		public int Position { get; private set; }

		/// <summary>
		/// Gets the found text.
		/// </summary>
		public string Text { get; private set; }

		/// <summary>
		/// Gets the zero based index of a page containing the search result.
		/// NULL is returned if a document does not have pages.
		/// </summary>
		public int? PageIndex { get; private set; }

		/// <summary>
		/// Gets the left highlight item.
		/// </summary>
		public HighlightItem LeftHighlightItem { get; private set; }

		/// <summary>
		/// Gets the right highlight item.
		/// </summary>
		public HighlightItem RightHighlightItem { get; private set; }
	}
}
