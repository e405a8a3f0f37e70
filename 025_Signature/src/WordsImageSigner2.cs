/*
 * Places a signature image on each requested page of a words document as a floating picture
 * anchored at the first qualifying run on that page. Runs are visited in document order, and the
 * layout collector gives the page each run starts on. Each page is struck from the pending list
 * once signed, so it receives one image. Size and position come from PlacementLayout against the
 * page size in points, and progress is raised after each insertion.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Inserts image signatures into words documents
/// </summary>
internal sealed class WordsImageSigner2 : SingletonBase<WordsImageSigner2>, ISignHandler2
{
    public WordsImageSigner2()
    {
    }

    public void InsertSignature(SigningContext context, SignOptions options)
    {
        var wordsOptions = options as WordsSignTextOptions;
        var document = context.GetDocument() as ZenbeMex.Document;
        if (document != null)
        {
            var builder = new DocumentBuilder(document);
            var layout = new LayoutCollector(document);
            // Page numbers here are one-based, matching GetStartPageIndex, which is why the page
            // info lookup subtracts one.
            var pageIndex = wordsOptions.GetPageNumbers(document.PageCount);
            foreach (Run run in document.GetChildNodes(NodeType.Run, true))
            {
                var runPageIndex = layout.GetStartPageIndex(run);
                if (pageIndex.Contains((runPageIndex)))
                {
                    if (!WordsHelper.IsRunOutsideTable(run))
                    {
                        continue;
                    }
                    pageIndex.Remove(runPageIndex);
                    var pageInPoints = document.GetPageInfo(runPageIndex - 1).SizeInPoints;
                    // Percent and millimetre sizes need the page size, so a crop area is set on
                    // the options before the image is placed.
                    if (wordsOptions.SizeMeasureType == MeasureType.Percents || wordsOptions.SizeMeasureType == MeasureType.Millimeters)
                    {
                        var calculator = new PlacementLayout(wordsOptions);
                        wordsOptions.SetCropArea(calculator.ComputeRectangle(pageInPoints));
                    }

                    var shape = new ZenbeMex.Drawing.Shape(document, ShapeType.Image);
                    using (var image = System.Drawing.Image.FromStream(wordsOptions.GetCachedStream()))
                    {
                        shape.ImageData.SetImage(image);
                    }
                    shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                    shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
                    shape.WrapType = WrapType.None;
                    shape.BehindText = false;
                    var calculatedPosition = new PlacementLayout(wordsOptions, shape.ImageData.ImageSize.WidthPixels, shape.ImageData.ImageSize.HeightPixels);
                    var positionInPoints = calculatedPosition.ComputeBounds(pageInPoints);

                    shape.Left = positionInPoints.Left;
                    shape.Top = positionInPoints.Top;
                    shape.Width = positionInPoints.Width;
                    shape.Height = positionInPoints.Height;

                    // A zero angle leaves the shape's default rotation unchanged.
                    if (wordsOptions.RotationAngle != 0)
                    {
                        shape.Rotation = wordsOptions.RotationAngle;
                    }
                    builder.MoveTo(run);
                    builder.InsertNode(shape);
                    context.RaiseProgress();
                }
                // Once every requested page has its image, the remaining runs are not scanned.
                if (pageIndex.Count == 0)
                {
                    return;
                }

            }
        }
    }
}
