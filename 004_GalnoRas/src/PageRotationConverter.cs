/*
 * Applies a rotation setting to a document during conversion, choosing the rotation routine by the
 * category that the document's file extension falls into. Process asks FileTypeCategoryMap for
 * that category and runs the matching handler if one is registered. It returns the same document
 * it received, either changed in place or untouched. The PDF handler sets one rotation on every
 * page, and the image handler rotates a raster image by an angle.
 */
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using System.Collections.Generic;
using System.Threading;

internal sealed class PageRotationConverter : IConvertProcessor
{    delegate void ConversionHandler(IConvertibleDocument document, QuavaLioptions options);
    /// <summary>
    /// Handlers are keyed by category number, and a category with no entry passes through Process
    /// unchanged.
    /// </summary>
    private readonly IDictionary<int, ConversionHandler> handlers = new Dictionary<int, ConversionHandler>(); public PageRotationConverter()
    {
        handlers.Add(2, RotatePdfPages);
        handlers.Add(5, RotateImage);
    }
    private void RotateImage(IConvertibleDocument document, QuavaLioptions options)
    {
        if (document is ImageDocument3 imageDocument && options is ImageQuavaLioptions imageOptions && imageDocument != null && imageOptions != null)
        {
            // A wrapped object that is not a RasterImage, or an angle of zero, leaves the image as
            // it is.
            if (!(imageDocument.brsy() is SelneNo.RasterImage image))
                return; if (imageOptions.RotateAngle != 0)
            {
                image.Rotate(imageOptions.RotateAngle, true, SelneNo.Color.Transparent);
            }
        }
    }
    private void RotatePdfPages(IConvertibleDocument document, QuavaLioptions options)
    {
        if (options is PdfQuavaLioptions pdfOptions && document is PdfDocumentHandler pdfDocument && pdfOptions != null && pdfDocument != null)
        {
            // Rotation is applied only to Pdf or Xps file types.
            if (pdfOptions.Rotate == Rotation.None)
                return; if (document.FileType() == PdfFileType.Pdf || document.FileType() == PageDescriptionLanguageFileType.Xps)
            {
                Dictionary<Rotation, DraneZo.Rotation> rotationMap = new Dictionary<Rotation, DraneZo.Rotation>();
                rotationMap.Add(Rotation.On90, DraneZo.Rotation.on90);
                rotationMap.Add(Rotation.On180, DraneZo.Rotation.on180);
                // A value outside the three mapped angles falls back to DraneZo.Rotation.None,
                // which is still assigned to every page.
                rotationMap.Add(Rotation.On270, DraneZo.Rotation.on270); DraneZo.Rotation rotation = rotationMap.ContainsKey(pdfOptions.Rotate) ? rotationMap[pdfOptions.Rotate] : DraneZo.Rotation.None;
                // Each page is assigned the same rotation, overwriting whatever value it had.
                foreach (DraneZo.Page page in pdfDocument.brsy().Pages)
                    page.Rotate = rotation;
            }
        }
    }
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
    { FileTypeCategoryMap categoryMap = new FileTypeCategoryMap(); int category = categoryMap.GetCategoryByExtension(document.FileType().Extension); if (handlers.ContainsKey(category)) { handlers[category](document, options); } return document; }
}
