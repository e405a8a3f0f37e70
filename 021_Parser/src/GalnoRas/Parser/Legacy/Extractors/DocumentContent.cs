using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
	/// <summary>
	/// Represents a base class for document content.
	/// </summary>
	[ObsoleteAttribute("This class is obsolete and will be available till January 2020 (v20.1)")]
	public abstract class DocumentContent : IDisposable
	{
		/// <summary>
		/// Derived classes must set this through the protected setter; it stays 0 until they do.
		/// </summary>
		private int pageCount;

		/// <summary>
		/// Gets <see cref="DocumentPage"/> class.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		/// <returns><see cref="DocumentPage"/> class.</returns>
		[ObsoleteAttribute("This class is obsolete and will be available till January 2020 (v20.1)")]
		public abstract DocumentPage GetPage(int pageIndex);

		/// <summary>
		/// Gets text areas on the specified page.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		/// <param name="searchOptions">Text area search options.</param>
		/// <returns>Collection of text areas.</returns>
		[ObsoleteAttribute("This class is obsolete and will be available till January 2020 (v20.1)")]
		public abstract IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions searchOptions);

		/// <summary>
		/// Gets image areas on the specified page.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		/// <param name="searchOptions">Image area search options.</param>
		/// <returns>Collection of image areas.</returns>
		[ObsoleteAttribute("This class is obsolete and will be available till January 2020 (v20.1)")]
		public abstract IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions searchOptions);

		/// <summary>
		/// Gets page count.
		/// </summary>
		public int PageCount
		{
			get
			{
				return pageCount;
			}
			protected set
			{
				pageCount = value;
			}
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Disposal goes through the virtual overload with disposing set to true, and
			// finalization is suppressed. The class declares no finalizer, so Dispose(false) is
			// never called from here.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets <see cref="Size"/> object of the specified page index.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		/// <returns><see cref="Size"/> object.</returns>
		public virtual Size GetPageSize(int pageIndex)
		{
			// Size comes from a full GetPage call, so an override of GetPage decides how costly
			// this is and which indexes are valid.
			DocumentPage page = GetPage(pageIndex);
			return new Size(page.Width, page.Height);
		}

		/// <summary>
		/// Gets text areas on the page by specified index.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		/// <returns>Collection of text areas.</returns>
		public virtual IList<TextArea> GetTextAreas(int pageIndex)
		{
			// A null searchOptions is passed on, so GetTextAreas(int, TextAreaSearchOptions)
			// implementations must accept null as "no options".
			return GetTextAreas(pageIndex, null);
		}

		/// <summary>
		/// Gets image areas on the page by specified index.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		/// <returns>Collection of image areas.</returns>
		public virtual IList<ImageArea> GetImageAreas(int pageIndex)
		{
			// As with text areas, a null searchOptions reaches the abstract GetImageAreas
			// overload, which must accept it.
			return GetImageAreas(pageIndex, null);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{ }
	}
}
