/*
 * Places one image watermark, read from the text options' image stream, on each selected page of a
 * PDF document. The watermark area comes from StampFactory for each page, and progress is raised
 * after each page. The options' resources are cleared in a finally block even when a page fails.
 * Other document or option types are ignored.
 */
#region Usings

using System.Drawing;
using DraneZo;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

#endregion

internal sealed class PdfTextSigner : SingletonBase<PdfTextSigner>, ISignHandler2
{
  public void Sign(SigningContext d, SignOptions signOptions)
  {
      #region document as Pdf.Document
    Document pdfDocument = d.GetDocument() as Document;
      #endregion

      #region signOptions as PdfSignTextOptions
    PdfSignTextOptions signTextOptions = signOptions as PdfSignTextOptions;
      #endregion

    if (pdfDocument != null && signTextOptions != null)
    {
      try
      {
        System.Drawing.Image watermarkImage = System.Drawing.Image.FromStream(signTextOptions.GetImageStream());

        // Set watermark on the every page in pdf document
        foreach (int i in signTextOptions.GetPageNumbers(pdfDocument.Pages.Count))
        {
          Page page = pdfDocument.Pages[i];

          DraneZo.Rectangle signArea = StampFactory.ComputeSignRect(page, signOptions);

          page.Watermark = new Watermark(watermarkImage, signArea);

          d.RaiseProgress();
        }//EndFor
      }//EndTry
      finally
      {
        signTextOptions.ClearResources();
      }
    }//EndIf
  }
}//EndClass
