using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Filters pages by a given origin, starting index and count.
	/// </summary>
	/// <example>
	/// Create a filter that covers all pages from the start:
	/// <code>
	/// PageRangeFilter filter = new PageRangeFilter(PageSeekOrigin.Begin, 0, int.MaxValue);
	/// </code>
	/// 
	/// Create a filter that covers three last pages:
	/// <code>
	/// PageRangeFilter filter = new PageRangeFilter(PageSeekOrigin.End, 0, 3);
	/// </code>
	/// </example>
	[ComVisible(false)]
	public class PageRangeFilter : RedactionFilter
	{
		/// <summary>
		/// Creates a new instance of the <see cref="PageRangeFilter"/>.
		/// </summary>
		/// <param name="origin">Origin of the index.</param>
		/// <param name="index">Initial index counting from the origin.</param>
		/// <param name="count">Count of pages from the initial index.</param>
		public PageRangeFilter(PageSeekOrigin origin, int index, int count)
		{
			Origin = origin;
			Index = index;
			Count = count;
		}

		/// <summary>
		/// Gets indexing origin.
		/// </summary>
		public PageSeekOrigin Origin { get; private set; }

		/// <summary>
		/// Initial index for pages.
		/// </summary>
		public int Index { get; private set; }

		/// <summary>
		/// Gets count of pages from the initial index.
		/// </summary>
		public int Count { get; private set; }

		internal bool IncludesPage(int pageIndex, int pagesCount)
		{
			// A negative page index always counts as included.
			if (pageIndex < 0)
				return true;

			int currentIndex = 0;
			// From the end, index 0 is the last page. For example, End with index 0, count 3 and
			// 10 pages visits pages 9, 8 and 7. Begin with index 2 and count 3 visits 2, 3 and 4.
			int initialIndex = Origin == PageSeekOrigin.Begin ? Index : (pagesCount - 1 - Index);
			int offset = Origin == PageSeekOrigin.Begin ? 1 : -1;

			// No more than pagesCount pages are visited, so int.MaxValue as count is fine.
			for (; currentIndex < Count && currentIndex < pagesCount; currentIndex++)
			{
				if (initialIndex == pageIndex)
					return true;

				initialIndex += offset;
			}

			return false;
		}
	}
}
