/*
 * Places a text watermark on a PDF page as a text stamp and records where it landed. A stamp found
 * for the watermark is reused only for default or absolute sizing with absolute margins; otherwise
 * a new stamp is built from the watermark text and sized against this page. Either way the stamp
 * is added to the page, and a result with its indents and size is appended to the watermark's
 * results.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;
using GalnoRas.Watermark.Formatting;
using GalnoRas.Watermark.Options;

internal sealed partial class PdfTextWatermarkRenderer : WatermarkStampMapper, IWatermarkApplier2<TextWatermark, PdfPage>, IWatermarkApplierBase
{
    public void ApplyTo(Watermark watermark, ContentPart part, SettingsCollection settings)
    {
        // Casts both arguments to their concrete types, so any other watermark or part type throws
        // InvalidCastException.
        Apply((TextWatermark)watermark, (PdfPage)part, settings);
    }

    private void AddTextStamp(TextWatermark watermark, PdfPage part, IntValueHolder2 watermarkingOptions)
    {
        DraneZo.TextStamp stamp = (DraneZo.TextStamp)FindStamp(watermark, watermarkingOptions);

        if (stamp == null ||
            (watermark.SizingType != SizingType.Default && watermark.SizingType != SizingType.Absolute) ||
            watermark.Margins.MarginType != MarginType.Absolute)
        {
            stamp = new DraneZo.TextStamp(new DraneZo.Facades.FormattedText(watermark.Text));

            AddStamp2(watermark, stamp);

            WatermarkBase2 effectiveWatermarkProperties =
                watermark.BuildResult(new PdfPageSizeAdapter(part));

            WatermarkStampMapper.ApplyStampSettings(stamp, watermark, watermarkingOptions, effectiveWatermarkProperties);

            PdfWatermarkHelper.ApplyTextState(stamp.TextState, watermark, (Content)part.GetContent3());

            ApplyTextAlignment(stamp, watermark.TextAlignment);

            // Default sizing keeps the stamp's own size; other sizings take width and height from
            // the properties computed for this page.
            if (watermark.SizingType != SizingType.Default)
            {
                stamp.Width = effectiveWatermarkProperties.GetSize().GetWidth();
                stamp.Height = effectiveWatermarkProperties.GetSize().GetHeight();
            }
        }

        part.GetAsposePage().AddStamp(stamp);

        watermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(watermark, part.GetPageLimit(), WatermarkAlignment.Stamp,
            stamp.XIndent, stamp.YIndent,
            stamp.Width, stamp.Height,
            WatermarkPosition.Default));
    }

    private static void ApplyTextAlignment(DraneZo.TextStamp textStamp, GalnoRas.Watermark.Watermarks.TextAlignment textAlignment)
    {
        if (textAlignment != GalnoRas.Watermark.Watermarks.TextAlignment.Justify)
        {
            // Alignment values are shifted by one into the stamp's enum, so value 0 maps to 1;
            // Justify instead turns on justification together with word wrap.
            textStamp.TextAlignment = (DraneZo.HorizontalAlignment)((int)textAlignment + 1);
        }
        else
        {
            textStamp.Justify = true;
            textStamp.WordWrap = true;
        }
    }
}
