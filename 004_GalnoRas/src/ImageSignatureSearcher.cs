/*
 * Finds image signatures in a PDF by checking the stamps on each page. Refine acts only when the
 * walker is a PdfSignatureSearcher with a non-null document. It first maps each ImageSearchOptions
 * in the walker's target to the pages it covers. It then compares every stamp image on each
 * covered page against that page's options. Signatures are added to the result only after the page
 * loop, which can end early on cancellation.
 */
using System.IO;
using System.Collections.Generic;
using DraneZo.Facades;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using DraneZo;

using System.Drawing.Imaging;

internal sealed class ImageSignatureSearcher : TypeCache<ImageSignatureSearcher>, ISearchRefiner

{

   public SearchResult Refine(SearchResult result, SearchResultWalker walker)

   {

      PdfSignatureSearcher searcher;

      {

         // Any other walker type returns the result unchanged, and no search type is logged.
         if ((searcher = walker as PdfSignatureSearcher) == null) return result;

         DraneZo.Document document = searcher.PdfDocument();

         if (document == null) return result;

         List<ImageSignature> signatures = new List<ImageSignature>();

         List<ImageSearchOptions> pageOptions;
         // Options whose page list is empty are left out of this map, so they never match a page.
         Dictionary<ImageSearchOptions, List<int>> pageNumbers = new Dictionary<ImageSearchOptions, List<int>>();
         {

            foreach (SearchOptions options in walker.GetTarget().afab())

            {

               this.CollectPageNumbers(pageNumbers, options, document.Pages.Count);

            }

         }

         // DraneZo page numbers are 1-based, so the loop runs from 1 to Count inclusive.
         for (int pageNumber = 1; pageNumber <= document.Pages.Count; pageNumber++)

         {

            if (GetOptionsForPage(pageNumber, pageNumbers, out pageOptions))

            {

               Page page = document.Pages[pageNumber];

               PdfContentEditor editor = walker.GetOrCreateContentEditor();

               if (editor != null)

               {

                  foreach (StampInfo stamp in editor.GetStamps(pageNumber))

                  {

                     MatchStamp(stamp, pageOptions, pageNumber, signatures, page);

                  }

               }

               // Cancellation is checked only after a page that had options, and signatures found
               // before it are still added.
               if (searcher.GetIsCanceled())

               {

                  break;

               }

            }

         }

         searcher.LogSearchType(SignatureType.Image);

         foreach (ImageSignature signature in signatures)

         {

            result.AddSignature(signature);

         }

      }

      return result;

   }

   private void MatchStamp(

      StampInfo stamp,

      List<ImageSearchOptions> pageOptions,

      int pageNumber,

      List<ImageSignature> signatures,

      Page page)

   {

      // The first option that accepts the image produces the signature, and the break stops one
      // stamp from yielding a signature for every matching option.
      foreach (ImageSearchOptions options in pageOptions)

      {

         if (stamp.Image != null)

         {

            // The image is re-encoded for each option tried, and the stream is disposed once the
            // signature has been built from it.
            using (Stream imageStream = this.ToImageStream(stamp.Image))

            {

               if (ImageMatcher.IsValidImageStream(imageStream, options))

               {

                  System.Drawing.Rectangle area = this.ToPageRectangle(stamp.Rectangle, page);

                  FileType fileType = TransparentSignatureRenderer.GetFileTypeFromImage(stamp.Image);

                  ImageSignature signature = ImageMatcher.CreateImageSignature(pageNumber, area, imageStream, options, fileType);

                  signatures.Add(signature);

                  break;

               }

            }

         }

      }

   }

   private bool GetOptionsForPage(int pageNumber, Dictionary<ImageSearchOptions, List<int>> pageNumbers, out List<ImageSearchOptions> pageOptions)

   {

      pageOptions = new List<ImageSearchOptions>();

      foreach (KeyValuePair<ImageSearchOptions, List<int>> entry in pageNumbers)

      {

         if (entry.Value.Contains(pageNumber))

         {

            pageOptions.Add(entry.Key);

         }

      }

      // True when at least one option lists the page; pageOptions is a fresh list either way.
      return pageOptions.Count >= 1;

   }

   private void CollectPageNumbers(

      Dictionary<ImageSearchOptions, List<int>> pageNumbers,

      SearchOptions options,

      int pageCount)

   {

      ImageSearchOptions imageOptions = options as ImageSearchOptions;

      List<int> pages;

      if (imageOptions != null)

      {

         pages = imageOptions.GetPageNumbers(pageCount);

         if (pages?.Count == 0)

            return;

         // Dictionary.Add throws if the target yields the same options object twice.
         pageNumbers.Add(imageOptions, pages);

      }

   }

   private System.Drawing.Rectangle ToPageRectangle(DraneZo.Rectangle rectangle, Page page)

   {

      System.Drawing.Rectangle c = SignatureStampHelper.ToDrawingRectangle(rectangle);

      // Subtracting y from the page height flips the vertical axis; with height 842, a y of 100
      // becomes 742, and a fractional height is truncated first.
      c.Y = (int) page.Rect.Height - c.Y;

      return c;

   }

   private Stream ToImageStream(System.Drawing.Image image)

   {

      Stream b = new MemoryStream();

      if (image != null)

      {

         // Saves in the image's own format, falling back to PNG when RawFormat is null; a null
         // image gives an empty stream, and the stream is returned without being rewound.
         ImageFormat c = image?.RawFormat ?? ImageFormat.Png;

         image.Save(b, c);

      }

      return b;

   }

}
