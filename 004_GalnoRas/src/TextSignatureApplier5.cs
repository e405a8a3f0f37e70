/*
 * Places a text-signature image at most once on each requested page of a word-processing document.
 * It walks every run, uses layout information to find the run's page, and signs the page at its
 * first top-level run. Signing inserts an image shape positioned against the page and sized by the
 * options' renderer, then records and logs the signature. The walk stops once every requested page
 * is signed or when the progress callback returns false.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Options;

internal sealed class TextSignatureApplier5 : TypeCache<TextSignatureApplier5>, ISignatureHandler4
{
    public void Sign(SignedDocumentProcessor processor, SignOptions options)
    {
        TextSignOptions textOptions = options as TextSignOptions;
        Document document = processor.GetDocument().GetContent() as Document;
        // Content that is not a Document is left untouched and nothing is signed.
        if (document == null)
        {
            return;
        }

        DocumentBuilder builder = new DocumentBuilder(document);
        LayoutCollector collector = new LayoutCollector(document);
        // This list shrinks as pages are signed. With pages [1, 3], the first top-level run on
        // page 1 signs it and leaves [3], so later runs on page 1 are passed over.
        List<int> pages = textOptions.GetPageNumbers(document.PageCount);
        foreach (Run run in document.GetChildNodes(NodeType.Run, true))
        {
            int pageNumber = collector.GetStartPageIndex(run);
            if (pages.Contains(pageNumber))
            {
                // A run that is not top-level is skipped without removing its page, so a later
                // top-level run on the same page can still take the signature.
                if (!DocumentHelpers2.IsTopLevelRun(run))
                {
                    continue;
                }

                pages.Remove(pageNumber);
                // The page index from the layout collector is one-based while GetPageInfo is
                // zero-based, hence the minus one.
                SizeF pageSize = document.GetPageInfo(pageNumber - 1).SizeInPoints;
                Shape shape = new Shape(document, ShapeType.Image);
                Stream image = textOptions.CreateImageStream();
                DocumentHelpers2.SetShapeImage(shape, image);
                shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
                shape.WrapType = WrapType.None;
                shape.BehindText = false;
                // The renderer gets this page's size before it computes the area, so the area is
                // fitted to this page using the image's pixel size.
                textOptions.GetOrCreateRenderer().SetPageSize(pageSize);
                RectangleF area = textOptions.GetOrCreateRenderer().GetSignatureArea(shape.ImageData.ImageSize.WidthPixels, shape.ImageData.ImageSize.HeightPixels);
                shape.Left = area.Left;
                shape.Top = area.Top;
                shape.Width = area.Width;
                shape.Height = area.Height;
                // Rotation and z-order are set only when non-zero or positive; otherwise the shape
                // keeps its defaults.
                if (textOptions.RotationAngle != 0)
                {
                    shape.Rotation = textOptions.RotationAngle;
                }
                if (textOptions.ZOrder > 0)
                {
                    shape.ZOrder = textOptions.ZOrder;
                }

                builder.MoveTo(run);
                builder.InsertNode(shape);
                DocumentHelpers2.CreateSignature(TransparentSignatureRenderer.ToSystemRectangle(area), textOptions, pageNumber, textOptions.RotationAngle, null);
                processor.LogSignatureAdded(textOptions, pageNumber);
                // A false result from the progress callback stops signing, leaving any remaining
                // pages unsigned.
                if (!processor.RaiseProcessProgress())
                {
                    return;
                }
            }

            // Checked after each run, so the walk ends as soon as the last requested page is
            // signed; an empty page list ends it after the first run.
            if (pages.Count == 0)
            {
                return;
            }
        }
    }
}
