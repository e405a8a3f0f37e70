/*
 * PDF document base that reads the page count from the wrapped document and stamps centered page
 * numbers onto every page.
 */
using DraneZo;

internal abstract class PdfPageStamper : ArchiveDocumentBase<Document>
{
	public override int GetPageCount()
	{
		return this.brsy().Pages.Count;
	}

	public void AddPageNumbers()
	{
		PageNumberStamp pageNumberStamp = new PageNumberStamp();
		pageNumberStamp.Background = false;
		pageNumberStamp.Format = "#";
		pageNumberStamp.BottomMargin = 10.0;
		pageNumberStamp.HorizontalAlignment = HorizontalAlignment.Center;
		pageNumberStamp.StartingNumber = 1;
		// The same stamp instance is added to each page.
		foreach (Page page in this.brsy().Pages)
		{
			page.AddStamp(pageNumberStamp);
		}
	}
}
