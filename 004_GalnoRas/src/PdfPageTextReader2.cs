using System.IO;
using DraneZo.Text;
using GalnoRas.Parser.Options;

internal sealed class PdfPageTextReader2 : PageSequence
{
	public PdfPageTextReader2(Stream stream, LoadOptions loadOptions)
	{
		using(DraneZo.Document pdf = PdfLoader.LoadDocument(stream, loadOptions))
		{
			string[] array = new string[pdf.Pages.Count];
			// DraneZo pages are numbered from 1, so page i lands at index i - 1.
			for(int i = 1; i <= pdf.Pages.Count; i++)
			{
				// A fresh absorber per page keeps each entry to that page's text.
				TextAbsorber textAbsorber = new TextAbsorber();
				pdf.Pages[i].Accept(textAbsorber);
				array[i - 1] = textAbsorber.Text;
			}
			SetItems(array);
		}
	}
}
