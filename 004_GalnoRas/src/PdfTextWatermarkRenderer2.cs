/*
 * Places a text watermark on a PDF page as one or more watermark artifacts. Apply either adds a
 * single artifact at the watermark's own position or, when tile options are set, walks the
 * computed tile points and adds one artifact per point. Each artifact gets its text state, lines
 * and shared settings, and is added to the page. Its rotation matrix and background are then set
 * from its form rectangle, and it is recorded as a result on the watermark.
 */
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;
using System.Collections.Generic;

internal sealed class PdfTextWatermarkRenderer2 : WatermarkRendererBase, IWatermarkApplier2<TextWatermark, PdfPage>, IWatermarkApplierBase
{
    /// <summary>
    /// Casts and forwards, so a watermark that is not a TextWatermark, or a part that is not a
    /// PdfPage, throws InvalidCastException.
    /// </summary>
    public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart contentPart, SettingsCollection context)
    {
        this.Apply((TextWatermark)watermark, (PdfPage)contentPart, context);
    }

    public void Apply(GalnoRas.Watermark.Watermarks.TextWatermark textWatermark, GalnoRas.Watermark.Contents.Pdf.PdfPage pdfPage, SettingsCollection context)
    {
        if (textWatermark.TileOptions != null)
        {
            double watermarkWidth = PdfWatermarkHelper.MeasureTextWidth(textWatermark, pdfPage);
            // Tile points are laid over the full page width and height, using the measured text
            // width and the watermark's X converted from pixels to points.
            using (IEnumerator<Position2> iterator = WatermarkTiler.ComputeTilePoints(textWatermark.TileOptions, pdfPage.Width, pdfPage.Height, watermarkWidth, UnitConverter6.PixelsToPoints(textWatermark.CreateOptions().GetX()), textWatermark.RotateAngle, true).GetEnumerator())
            {
                while (iterator.MoveNext())
                {
                    Position2 rect = iterator.Current;
                    // Each tile writes its coordinates onto the watermark itself, and
                    // AddWatermarkArtifact and the recorded result read them from there. After the
                    // loop the watermark keeps the last tile's position, and a tile with no Z
                    // value keeps the angle the previous tile set.
                    textWatermark.X = rect.GetX();
                    textWatermark.Y = rect.GetY();
                    if (rect.GetZ() != null)
                    {
                        textWatermark.RotateAngle = (double)rect.GetZ();
                    }

                    this.AddWatermarkArtifact(textWatermark, pdfPage);
                }
            }
        }
        else
        {
            this.AddWatermarkArtifact(textWatermark, pdfPage);
        }
    }

    private void AddWatermarkArtifact(GalnoRas.Watermark.Watermarks.TextWatermark textWatermark, GalnoRas.Watermark.Contents.Pdf.PdfPage pdfPage)
    {
        using (DraneZo.WatermarkArtifact watermarkArtifact = new DraneZo.WatermarkArtifact())
        {
            // Aspose defines TextState class and we should set its properties of this object
            DraneZo.Text.TextState textState = new DraneZo.Text.TextState();
            PdfWatermarkHelper.ApplyTextState(textState, textWatermark, pdfPage.GetContent3());

            watermarkArtifact.SetLinesAndState(PdfWatermarkHelper.SplitLines(textWatermark.Text), textState);

            WatermarkRendererBase.ApplyArtifactSettings(watermarkArtifact, textWatermark);

            // Adding watermark artifact to the page's artifacts collection
            pdfPage.GetAsposePage().Artifacts.Add(watermarkArtifact);
            WatermarkBase2 drawableContent = textWatermark.BuildResult(new PdfPageSizeAdapter(pdfPage));
            drawableContent.SetContentSize(new DoublePoint(watermarkArtifact.Form.Rectangle.Width, watermarkArtifact.Form.Rectangle.Height));
            // Computed after SetContentSize, because the matrix is derived from the result object
            // that was sized to the form rectangle.
            watermarkArtifact.Form.Matrix = PdfWatermarkHelper.ComputeRotationMatrix(drawableContent, watermarkArtifact.Form.Rectangle.Width, watermarkArtifact.Form.Rectangle.Height, pdfPage);
            var bgOperators = PdfWatermarkHelper.BuildBackgroundOperators(textWatermark.BackgroundColor, watermarkArtifact.Form.Rectangle);
            // Inserted at index 2 rather than appended, so the background operators come before
            // the form's operators from that position onward.
            watermarkArtifact.Form.Contents.Insert(2, bgOperators);

            // Saving state
            pdfPage.AddArtifact(watermarkArtifact);

            // Records the X and Y currently held by the watermark, which during tiling are the
            // current tile's point, together with the form rectangle's size.
            textWatermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(textWatermark,
                pdfPage.GetPageLimit(),
                WatermarkAlignment.Inline,
                textWatermark.X,
                textWatermark.Y,
                watermarkArtifact.Form.Rectangle.Width,
                watermarkArtifact.Form.Rectangle.Height,
                WatermarkPosition.Default));
        }
    }
}
