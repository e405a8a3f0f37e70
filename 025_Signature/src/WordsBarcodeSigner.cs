/*
 * Stamps barcode images onto selected pages of a ZenbeMex document. For each
 * WordsBarcodeSignOptions it walks every run in document order and uses LayoutCollector to find
 * the page each run starts on. At the first run outside a table on each selected page, it inserts
 * a page-anchored image shape that PlacementLayout sizes and places. A stamped page is dropped
 * from the pending list, and the walk stops once the list is empty. One DocumentBuilder and one
 * LayoutCollector serve all options.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class WordsBarcodeSigner : SingletonBase<WordsBarcodeSigner>, ISignHandler
{
    public WordsBarcodeSigner() : base()
    {
    }

    public void ApplySignature(SigningContext context)
    {
        ZenbeMex.Document document = context.GetDocument() as ZenbeMex.Document;
        if (document != null)
        {
            DocumentBuilder builder = new DocumentBuilder(document);
            ZenbeMex.Layout.LayoutCollector collector = new ZenbeMex.Layout.LayoutCollector(document);
            foreach (GalnoRas.Signature.Options.SignOptions options in context.GetSignOptions().GetItems())
            {
                GalnoRas.Signature.Options.WordsBarcodeSignOptions barcodeOptions = options as GalnoRas.Signature.Options.WordsBarcodeSignOptions;
                if (barcodeOptions != null)
                {
                    // Page numbers are one-based, matching GetStartPageIndex; the list shrinks as
                    // pages are stamped, so only unstamped pages remain in it.
                    List<int> pageNumbers = barcodeOptions.GetPageNumbers(document.PageCount);
                    foreach (ZenbeMex.Run run in ((ZenbeMex.CompositeNode)(document)).GetChildNodes(ZenbeMex.NodeType.Run, true))
                    {
                        int pageNumber = collector.GetStartPageIndex(run);
                        if (pageNumbers.Contains(pageNumber))
                        {
                            // Runs inside tables are skipped, so a page whose text is all inside
                            // tables gets no barcode.
                            if (!WordsHelper.IsRunOutsideTable(run))
                            {
                                continue;
                            }

                            // Removing the page here means only the first qualifying run per page
                            // is used. Example: with pages [1, 3], the first run on page 1 stamps
                            // it and leaves [3]; the stamp on page 3 empties the list and the loop
                            // breaks.
                            pageNumbers.Remove(pageNumber);
                            // GetPageInfo takes a zero-based index, hence pageNumber - 1; the size
                            // is in points, so all placement below works in points.
                            System.Drawing.SizeF pageSize = document.GetPageInfo(pageNumber - 1).SizeInPoints;
                            // Percent and millimetre sizes are converted against the page size in
                            // points and stored as the options' crop area before the cached image
                            // is read.
                            if (barcodeOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Percents || barcodeOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Millimeters)
                            {
                                PlacementLayout convert = new PlacementLayout(barcodeOptions);
                                barcodeOptions.SetCropArea(new System.Nullable<System.Drawing.Rectangle>(convert.ComputeRectangle(pageSize)));
                            }

                            ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(document, ZenbeMex.Drawing.ShapeType.Image);
                            // The System.Drawing image is disposed as soon as it has been handed
                            // to SetImage.
                            using (System.Drawing.Image barcodeImage = System.Drawing.Image.FromStream(barcodeOptions.GetCachedStream()))
                            {
                                shape.ImageData.SetImage(barcodeImage);
                            }
                            // The shape is positioned relative to the page rather than its
                            // paragraph and has no wrapping, so text does not flow around it; an
                            // unlocked aspect ratio lets width and height follow the computed
                            // rectangle independently.
                            shape.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
                            shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Page;
                            shape.WrapType = ZenbeMex.Drawing.WrapType.None;
                            shape.BehindText = false;
                            shape.AspectRatioLocked = false;
                            // The image's pixel size serves as the natural size, and ComputeBounds
                            // returns a float rectangle in the page's point space.
                            PlacementLayout point = new PlacementLayout(barcodeOptions, shape.ImageData.ImageSize.WidthPixels, shape.ImageData.ImageSize.HeightPixels);
                            System.Drawing.RectangleF rectangle = point.ComputeBounds(pageSize);
                            shape.Left = rectangle.Left;
                            shape.Top = rectangle.Top;
                            shape.Width = rectangle.Width;
                            shape.Height = rectangle.Height;
                            // Rotation is set only when non-zero, so an unrotated shape keeps its
                            // default rotation.
                            if (barcodeOptions.RotationAngle != 0)
                            {
                                shape.Rotation = barcodeOptions.RotationAngle;
                            }

                            // Inserting at the run anchors the shape to that run's paragraph,
                            // which lies on the target page.
                            builder.MoveTo(run);
                            builder.InsertNode(shape);
                            context.RaiseProgress();
                        }

                        if (pageNumbers.Count == 0)
                        {
                            break;
                        }

                    }

                }

            }
        }
    }
}
