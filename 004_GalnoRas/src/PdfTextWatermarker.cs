/*
 * Adds a text watermark to a PDF page as a watermark annotation. Its generated appearance is
 * nested in a new form and placed through a rotation matrix. With tile options, the text width is
 * measured, tile points are computed, and the single path runs once per point after overwriting
 * the watermark's X, Y and, when given, RotateAngle, which keep the last tile's values. Each
 * application adds a result with position and size.
 */
using GalnoRas.Watermark.Contents.Pdf;
using DraneZo.Annotations;
using DraneZo;
using DraneZo.Text;
using DraneZo.Operators;

internal sealed class PdfTextWatermarker : WatermarkRendererBase2, IWatermarkApplier2<GalnoRas.Watermark.Watermarks.TextWatermark, PdfPage>, IWatermarkApplierBase
{
    /// <summary>
    /// Created on first use and reused as the owner page for every new form built by this handler.
    /// </summary>
    private DraneZo.Page templatePage;

    public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings)
    {
        ApplyTo((GalnoRas.Watermark.Watermarks.TextWatermark)watermark, (PdfPage)part, settings);
    }
    public void ApplyTo(GalnoRas.Watermark.Watermarks.TextWatermark w, PdfPage part, SettingsCollection settings)
    {
        if (w.TileOptions != null)
        {
            double num = PdfWatermarkHelper.MeasureTextWidth(w, part);

            foreach (Position2 point in WatermarkTiler.ComputeTilePoints(w.TileOptions, part.Width, part.Height, num, UnitConverter6.PixelsToPoints(w.CreateOptions().GetX()), w.RotateAngle, true))
            {
                w.X = point.GetX();
                w.Y = point.GetY();
                
                if (point.GetZ() != null)
                {
                    w.RotateAngle = point.GetZ().Value;
                }

                ApplyTextWatermark(w, part, settings);

            }
        }
        else
        {
            ApplyTextWatermark(w, part, settings);
        }
    }

    private void ApplyTextWatermark(GalnoRas.Watermark.Watermarks.TextWatermark w, PdfPage part, SettingsCollection settings)
    {
        WatermarkAnnotation watermarkAnnotation = new WatermarkAnnotation(part.GetAsposePage(), part.GetAsposePage().MediaBox);
        watermarkAnnotation.Opacity = w.Opacity;
        TextState textState = new TextState();
        PdfWatermarkHelper.ApplyTextState(textState, w, part.GetContent());
        watermarkAnnotation.SetTextAndState(PdfWatermarkHelper.SplitLines(w.Text), textState);
        if (templatePage == null)
        {
            // A page is inserted at index 1, and index 1 is deleted straight away; only the
            // returned page object is kept.
            templatePage = part.GetContent3().crfx().Pages.Insert(1);
            part.GetContent3().crfx().Pages.Delete(1);
        }

        XForm xForm = XForm.CreateNewForm(templatePage, part.GetContent3().crfx());
        xForm.BBox = watermarkAnnotation.Rect;
        // The annotation's normal appearance becomes a nested form in the new outer form, which
        // then replaces it as "N".
        XForm xForm2 = watermarkAnnotation.Appearance["N"];
        xForm2.BBox = xForm2.Rectangle;
        xForm.Resources.Forms.Add(xForm2);
        watermarkAnnotation.Appearance["N"] = xForm;

        WatermarkBase2 layout = w.BuildResult(new PdfPageSizeAdapter(part));
        // The layout receives the inner form's size before the matrix is built from it.
        layout.bnyg(new DoublePoint(xForm2.Rectangle.Width, xForm2.Rectangle.Height));

        // The layout's rotation matrix is multiplied by the reverse of the page's rotation matrix.
        Matrix matrix = (PdfWatermarkHelper.ComputeRotationMatrix(layout, xForm2.Rectangle.Width, xForm2.Rectangle.Height, part)).Multiply (part.GetAsposePage().RotationMatrix.Reverse());

        PdfWatermarkHelper.AppendFormXObject(xForm, matrix, xForm2.Name);

        // Contents are indexed from 1. Background operators go before the first BT (begin text)
        // operator, so the fill is drawn beneath the text and added once; without BT no background
        // is added.
        for (int i = 1; i <= xForm2.Contents.Count; i++)
        {
            if (xForm2.Contents[i] is BT)
            {
                Operator[] operators = PdfWatermarkHelper.BuildBackgroundOperators(w.BackgroundColor, xForm2.Rectangle);
                xForm2.Contents.Insert(i, operators);
                break;
            }
        }

        azlh(watermarkAnnotation, part, settings);

        // The result records absolute alignment at the watermark's current X and Y, with the inner
        // form's size.
        w.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(w, part.GetPageLimit(), WatermarkAlignment.Absolute, w.X, w.Y, xForm2.Rectangle.Width, xForm2.Rectangle.Height, GalnoRas.Watermark.Watermarks.Results.WatermarkPosition.Default));
    }

}
