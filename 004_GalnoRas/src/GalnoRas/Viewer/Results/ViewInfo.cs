using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoRas.Viewer.Results
{
	/// <summary>
	/// View information represents result of conversion.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ViewInfo
	{
		FileType fileType;
		List<Page> pages;

		/// <summary>
		/// Create new instance of <see cref="ViewInfo"/> class.
		/// </summary>
		/// <param name="fileType">Type of file for which view information was created.</param>
		/// <param name="pages">List of pages.</param>
		/// <exception cref="System.ArgumentNullException">
		/// fileType
		/// or
		/// pages
		/// </exception>
		public ViewInfo(FileType fileType, List<Page> pages)
		{
			// fileType is checked first, so when both arguments are null the exception names
			// fileType.
			if (fileType == null)
			{
				throw new ArgumentNullException(nameof(fileType));
			}

			if (pages == null)
			{
				throw new ArgumentNullException(nameof(pages));
			}

			FileType = fileType;
			// The caller's list is kept rather than copied, so later changes to it show in Pages.
			Pages = pages;
		}

		/// <summary>
		/// Gets the file type.
		/// </summary>
		public FileType FileType
		{
			get
			{
				return fileType;
			}
			set
			{
				fileType = value;
			}
		}

		/// <summary>
		/// Gets the pages.
		/// </summary>
		public List<Page> Pages
		{
			get
			{
				return pages;
			}
			set
			{
				pages = value;
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The count is read at call time. For example, three pages gives the file type's own
			// text followed by " with 3 page(s)".
			return string.Format("{0} with {1} page(s)", FileType, Pages.Count);
		}
	}
}
