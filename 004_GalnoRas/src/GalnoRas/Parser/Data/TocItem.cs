using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a table of content item.
	/// </summary>
	[ComVisible(false)]
	public class TocItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TocItem"/> class.
		/// </summary>
		/// <param name="depth">The depth.</param>
		/// <param name="text">The text.</param>
		/// <param name="pageIndex">Index of the page.</param>
		public TocItem(int depth, string text, int? pageIndex)
		{
			// Depth is stored without a range check, and null text becomes empty.
			Depth = depth;
			PageIndex = pageIndex;
			Text = text ?? (string.Empty);
		}

		/// <summary>
		/// Gets the depth.
		/// </summary>
		public int Depth { get; private set; }

		/// <summary>
		/// Gets the index of the page where the item points to.
		/// NULL is returned if a document does not have pages.
		/// </summary>
		public int? PageIndex { get; private set; }

		/// <summary>
		/// Gets the text.
		/// </summary>
		public string Text { get; private set; }

		/// <summary>
		/// Returns a <see cref="TextReader" /> providing access to the text.
		/// </summary>
		/// <returns>An instance of the <see cref="TextReader" /> class.</returns>
		public virtual TextReader ExtractText()
		{
			// The base type cannot supply text. Callers get NotSupportedException unless a derived
			// type overrides this method.
			throw new NotSupportedException();
		}
	}
}
