/*
 * Saves selected pages of the loader's document as PDF, converting the page indexes with
 * IndexArrays.ToZeroBased and attaching the loader's saving progress callback.
 */
using System.IO;
using ZenbeMex.Saving;

internal sealed class WordsPdfWriter : PdfViewRenderer
{private readonly WordDocumentLoader _loader;
    private WordDocumentLoader GetLoader(){return _loader;}
   protected internal override  void RenderPages(int[] pageIndex,Stream stream)
   {
       int[]  pages=IndexArrays.ToZeroBased(pageIndex);
       PdfSaveOptions pdfSaveOptions=new PdfSaveOptions();
       pdfSaveOptions.PageSet=new PageSet (pages);
       pdfSaveOptions.ProgressCallback =this.GetLoader() .CreateSavingCallback();
       this .GetLoader().Payload().Save(stream,pdfSaveOptions);}}
