/*
 * Places stamp images into a word-processing document, at most one stamp per requested page for
 * each stamp option. ApplySignature walks every run in document order and uses a layout collector
 * to find each run's start page. At the first run outside a table on a still-pending page, it
 * inserts a page-positioned image shape and removes that page from the pending list. Pages with no
 * run outside a table get no stamp. InsertShapeOnPage and its helpers place a given shape at the
 * first run of a page.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Options;
using System.Collections.Generic;
using System.Drawing;
using AsposeImage = ZenbeMex.Drawing.Shape;

/// <summary>
/// Stamp sign implementation
/// </summary>
sealed class WordsStampSigner : SingletonBase<WordsStampSigner>, ISignHandler
{
    /// <summary>
    /// Implementation of stamp sign
    /// </summary>
    /// <param name="state">signing state</param>
    public void ApplySignature(SigningContext state)
    {
        // A state holding no Document leaves rootDoc null, and the loop below is skipped.
        Document rootDoc = state.GetDocument() as Document;
        DocumentBuilder builder = new DocumentBuilder(rootDoc);
        // сначала определим подходящие раны, а потом найдем страницу для каждого,
        // так как http://www.aspose.com/docs/display/wordsnet/LayoutCollector гораздо быстрее для полного документа,
        // чем для страницы (сложность алгоритма O(1) вместо O(N) )
        var collector = new LayoutCollector(rootDoc);
        if (rootDoc != null)
        {
            foreach (SignOptions option in state.GetSignatureOptions().GetStampOptions())
            {
                WordsStampSignOptions stampSignOptions = option as WordsStampSignOptions;
                if (stampSignOptions != null)
                {
                    // These page numbers are compared with layout start-page indexes, which are
                    // 1-based, as the pageIndex - 1 passed to GetPageInfo shows.
                    List<int> pageIndexes = stampSignOptions.GetPageNumbers(rootDoc.PageCount);
                    try
                    {
                        foreach (Run run in rootDoc.GetChildNodes(NodeType.Run, true))
                        {
                            int pageIndex = collector.GetStartPageIndex(run);
                            // Example: pending pages [1, 3] and runs on pages 1, 1, 2, 3 stamp the
                            // first run of page 1 and the run on page 3; the loop then breaks once
                            // the list is empty.
                            if (pageIndexes.Contains(pageIndex) && WordsHelper.IsRunOutsideTable(run))
                            {
                                pageIndexes.Remove(pageIndex);
                                SizeF pageSize = rootDoc.GetPageInfo(pageIndex - 1).SizeInPoints;
                                // The rectangle comes from the option's own width and height laid
                                // out within the page size, and is also stored as the option's
                                // crop area.
                                PlacementLayout place = new PlacementLayout(stampSignOptions, stampSignOptions.Width, stampSignOptions.Height);
                                var rect = place.ComputeRectangle(pageSize);
                                stampSignOptions.SetCropArea(rect);
                                // The image stream is read again for each stamped page, and the
                                // decoded image is disposed after SetImage copies it into the
                                // shape.
                                using (var image = Image.FromStream(stampSignOptions.EnsureImageStream()))
                                {
                                    ZenbeMex.Drawing.Shape asposeImage = new ZenbeMex.Drawing.Shape(rootDoc, ZenbeMex.Drawing.ShapeType.Image);
                                    asposeImage.ImageData.SetImage(image);
                                    // Page-relative positioning with no wrapping means Left and
                                    // Top are measured from the page edge and surrounding text
                                    // does not reflow.
                                    asposeImage.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
                                    asposeImage.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Page;
                                    asposeImage.WrapType = ZenbeMex.Drawing.WrapType.None;
                                    asposeImage.BehindText = false;
                                    // Unlocking the aspect ratio lets the rectangle's width and
                                    // height apply exactly, even when they differ from the image's
                                    // proportions.
                                    asposeImage.AspectRatioLocked = false;
                                    asposeImage.Left = rect.Left;
                                    asposeImage.Top = rect.Top;
                                    asposeImage.Width = rect.Width;
                                    asposeImage.Height = rect.Height;
                                    if (stampSignOptions.RotationAngle != 0)
                                        asposeImage.Rotation = stampSignOptions.RotationAngle;
                                    // Inserting at the run anchors the shape in that run's
                                    // paragraph, so it lands on the page the run starts on.
                                    builder.MoveTo(run);
                                    builder.InsertNode(asposeImage);
                                    state.RaiseProgress();
                                }
                                if (pageIndexes.Count == 0)
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        // Resources are freed even when inserting on some page throws.
                        stampSignOptions.ClearResources();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits all runs into single characters and inserts the shape at the first run of the page.
    /// </summary>
    /// <param name="doc">document</param>
    /// <param name="page">page index</param>
    /// <param name="image">shape to insert</param>
    public void InsertShapeOnPage(Document doc, int page, Shape image)
    {
        // Each run is split until its remainder is empty. Example: "abc" becomes "a", "b", "c", so
        // page breaks can be found at character level.
        foreach (Run node in doc.GetChildNodes(NodeType.Run, true))
            for (Run run = node; run.Text.Length > 0; run = SplitRun(run, 1)) ;
        // The collector is built after splitting so its page indexes cover the new runs.
        LayoutCollector collector = new LayoutCollector(doc);
        foreach (Run run in doc.GetChildNodes(NodeType.Run, true))
        {
            // Page is compared directly with the collector's start-page index, so callers must
            // pass the same numbering.
            if (collector.GetStartPageIndex(run) == page)
            {
                InsertShapeAtRun(run, image);
                break;
            }
        }
        // Runs with the same formatting are merged back after the insert.
        doc.JoinRunsWithSameFormatting();
    }

    /// <summary>
    /// Splits run by <paramref name="position"/>.
    /// </summary>
    /// <param name="run">original <see cref="Run"/></param>
    /// <param name="position">split position</param>
    static private Run SplitRun(Run run, int position)
    {
        // Cloning with children keeps the run's formatting on the second part.
        Run afterRun = (Run) run.Clone(true);
        // Example: run "hello" at position 1 keeps "h", and a new run "ello" is inserted right
        // after it and returned.
        afterRun.Text = run.Text.Substring(position);
        run.Text = run.Text.Substring(0, position);
        run.ParentNode.InsertAfter(afterRun, run);
        return afterRun;
    }

    /// <summary>
    /// Inserts shape at the position of the run
    /// </summary>
    /// <param name="run">run</param>
    /// <param name="shape">shape to insert</param>
    public static void InsertShapeAtRun(Run run, AsposeImage shape)
    {
        // The builder works on the run's own document, so the shape must belong to that document.
        DocumentBuilder builder = new DocumentBuilder(run.Document as Document);
        builder.MoveTo(run);
        builder.InsertNode(shape);
    }
}
