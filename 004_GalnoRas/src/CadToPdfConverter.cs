/*
 * Builds PDF save options for a loaded CAD image, filled in by CadPageSetup from this converter's
 * load options and the caller's conversion options.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class CadToPdfConverter : LoadConverterBase<Image, ImageOptionsBase>
{
    public override ImageOptionsBase ConvertItem(Image image, GalnoRas.Conversion.Options.Convert.QuavaLioptions quavaLioptions) {
      PdfOptions pdfOptions = new PdfOptions();
      CadPageSetup.ApplyCadOptions(pdfOptions, image, this.loadOptions, quavaLioptions);
      return pdfOptions;
    }
}
