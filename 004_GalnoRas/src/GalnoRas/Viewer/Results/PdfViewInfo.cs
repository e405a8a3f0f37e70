using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
	/// <summary>
	/// View information for PDF file.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class PdfViewInfo : ViewInfo
	{
		/// <summary>
		/// This flag is the only data added to ViewInfo. The base constructor has already rejected
		/// a null fileType or pages before this body runs.
		/// </summary>
		bool printingAllowed;

		/// <summary>
		/// Create new instance of <see cref="PdfViewInfo"/> class.
		/// </summary>
		/// <param name="fileType">Type of file for which view information was created.</param>
		/// <param name="pages">List of rendered pages of file.</param>
		/// <param name="printingAllowed">Printing allowed.</param>
		/// <exception cref="System.ArgumentNullException">fileType;pages</exception>
		public PdfViewInfo(FileType fileType, List<Page> pages, bool printingAllowed) : base(fileType, pages)
		{
			if (pages == null)
			{
				throw new ArgumentNullException(nameof(pages));
			}

			PrintingAllowed = printingAllowed;
		}

		/// <summary>
		/// Gets a value indicating whether printing is allowed for this PDF.
		/// </summary>
		public bool PrintingAllowed
		{
			get
			{
				return printingAllowed;
			}
			set
			{
				printingAllowed = value;
			}
		}
	}
}
