/// <summary>
/// Places a text signature shape on each requested page of a word-processing document. It walks
/// every text run in document order and finds, for each selected page, the first qualifying run
/// whose layout starts on that page. At that run it inserts a page-anchored shape that holds the
/// formatted text, and positions it through PlacementLayout against that page's size in points.
/// Each page is struck from the list once it is handled, so a page gets one shape. A selected page
/// with no qualifying run gets none. Progress is raised per shape, and the walk stops as soon as
/// every page is done.
/// </summary>
internal sealed class WordsTextSigner : SingletonBase<WordsTextSigner>, ISignHandler2 {
    public WordsTextSigner() {
    }
    public void Apply(SigningContext context, GalnoRas.Signature.Options.SignOptions signOptions) {
        GalnoRas.Signature.Options.WordsSignTextOptions textOptions = signOptions as GalnoRas.Signature.Options.WordsSignTextOptions;
        ZenbeMex.Document document = context.GetDocument() as ZenbeMex.Document;
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(document);
        ZenbeMex.Layout.LayoutCollector collector = new ZenbeMex.Layout.LayoutCollector(document);
        if (document != null) {
            // The page numbers are resolved against the document's page count, and the code treats
            // them as one-based, the same numbering the collector's start page index uses.
            System.Collections.Generic.List<int> pages = textOptions.GetPageNumbers(document.PageCount);
            foreach (ZenbeMex.Run run in document.GetChildNodes(ZenbeMex.NodeType.Run, true)) {
                int pageIndex = collector.GetStartPageIndex((ZenbeMex.Node)run);
                if (pages.Contains(pageIndex)) {
                    // Runs for which IsRunOutsideTable is false are skipped, so the shape is
                    // anchored only at a run that passes the check; the page stays pending for a
                    // later run.
                    if (!WordsHelper.IsRunOutsideTable(run)) {
                        continue;
                    }
                    // Remove drops one occurrence only, so a page number listed twice gets a shape
                    // at two different runs.
                    pages.Remove(pageIndex);
                    ZenbeMex.Drawing.ShapeType shapeType = SignFillHelper.ToWordsShapeType(textOptions.ShapeType);
                    ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape((ZenbeMex.DocumentBase)document, shapeType);
                    ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph((ZenbeMex.DocumentBase)document);
                    ZenbeMex.Run textRun = new ZenbeMex.Run((ZenbeMex.DocumentBase)document, textOptions.Text);
                    paragraph.AppendChild((ZenbeMex.Node)textRun);
                    textRun.Font.Name = textOptions.Font.FontFamily;
                    textRun.Font.Size = (double)textOptions.Font.FontSize;
                    textRun.Font.Bold = textOptions.Font.Bold;
                    textRun.Font.Italic = textOptions.Font.Italic;
                    textRun.Font.Underline = textOptions.Font.Underline ? ZenbeMex.Underline.Single : ZenbeMex.Underline.None;
                    textRun.Font.StrikeThrough = textOptions.Font.Strikeout;
                    textRun.Font.Color = textOptions.ForeColor;
                    paragraph.ParagraphFormat.FirstLineIndent = 0d;
                    paragraph.ParagraphFormat.Alignment = AlignmentMapper.ToWordsParagraphAlignment(textOptions.TextHorizontalAlignment);
                    // Any TextShadow among the extensions turns on the run's shadow; the first
                    // match is enough.
                    foreach (GalnoRas.Signature.Domain.Extensions.SignatureExtension extension in textOptions.Extensions) {
                        if (extension is GalnoRas.Signature.Domain.Extensions.TextShadow) {
                            textRun.Font.Shadow = true;
                            break;
                        }
                    }
                    shape.AppendChild((ZenbeMex.Node)paragraph);
                    // Positions are relative to the page, so the bounds below are page coordinates
                    // regardless of where the anchoring run sits.
                    shape.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
                    shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Page;
                    shape.WrapType = ZenbeMex.Drawing.WrapType.None;
                    shape.BehindText = false;
                    shape.Font.Color = textOptions.ForeColor;
                    shape.StrokeColor = System.Drawing.Color.Transparent;
                    shape.Stroke.Color = textOptions.BorderColor;
                    shape.Stroke.Color2 = textOptions.BorderColor;
                    shape.Stroke.DashStyle = textOptions.BorderDashStyle;
                    shape.Stroke.Opacity = textOptions.GetBorderOpacity();
                    shape.Stroke.Weight = textOptions.BorderWeight;
                    // The border is drawn only when its colour is not Transparent; the stroke
                    // settings above still apply once it is on.
                    shape.Stroke.On = textOptions.BorderColor != System.Drawing.Color.Transparent;
                    SignFillHelper.ApplyWordsFill(shape.Fill, textOptions);
                    shape.Fill.Opacity = textOptions.GetBackgroundOpacity();
                    // The page index is one-based and GetPageInfo is zero-based, hence the minus
                    // one. Bounds fall back to the helper's default width and height when the
                    // options give no size.
                    System.Drawing.SizeF pageSize = document.GetPageInfo(pageIndex - 1).SizeInPoints;
                    System.Drawing.RectangleF bounds = new PlacementLayout((GalnoRas.Signature.Options.SignOptions)textOptions, WordsHelper.GetDefaultHeight(), WordsHelper.GetDefaultWidth()).ComputeBounds(pageSize);
                    shape.Left = (double)bounds.Left;
                    shape.Top = (double)bounds.Top;
                    shape.Width = (double)bounds.Width;
                    shape.Height = (double)bounds.Height;
                    // Rotation is written only when non-zero, which leaves the shape's default
                    // rotation untouched otherwise.
                    if (textOptions.RotationAngle != 0) {
                        shape.Rotation = (double)textOptions.RotationAngle;
                    }
                    // The shape is inserted at the anchoring run, which ties it to that page.
                    builder.MoveTo((ZenbeMex.Node)run);
                    builder.InsertNode((ZenbeMex.Node)shape);
                    context.RaiseProgress();
                }
                // Checked after every run, matching or not, so the walk ends right after the last
                // pending page is signed.
                if (pages.Count == 0) {
                    return;
                }
            }
        }
    }
}
