using System.Runtime.InteropServices;
using DraneZo;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a PDF page collection.
	/// </summary>
	[ComVisible(false)]
	public class PdfPageCollection : ReadOnlyListBase<PdfPage>
	{
		/// <summary>
		/// Constructs a page collection.
		/// </summary>
		/// <param name="pages">DraneZo.</param>
		/// <param name="service">A service for added watermarks.</param>
		/// <param name="content">A content the pages belong to.</param>
		internal PdfPageCollection(DraneZo.PageCollection pages, WatermarkStrategyRegistry<WatermarkAction> service, PdfContent content)
		{
			// Aspose page collections are 1-based, so the loop runs from 1 through Count; an index
			// of 0 would be out of range.
			for (int i = 1; i <= pages.Count; i++)
			{
				this.GetItems().Add(new PdfPage(content, service, pages[i]));
			}
		}

	}
}
