/*
 * Converts a document through a ConversionSettingsHolder built from the stored settings. An image
 * source whose image is a raster image is the one exception: it is returned unchanged, without
 * conversion.
 */
using System.Threading;

using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal sealed class ConversionPassthrough : IConvertProcessor
{
    private readonly ConverterSettings converterSettings;

    public ConversionPassthrough(ConverterSettings converterSettings)
    {
        this.converterSettings = converterSettings;
    }

    public IConvertibleDocument Process(IConvertibleDocument document,
        QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
    {
        if (document is ImageFrameSource source)
        {
            // a raster image is returned as it is
            if (source.GetImage() is SelneNo.RasterImage)
            {
                return document;
            }
        }

        // A new holder is built on each call from the same settings, so no converter state carries
        // over between calls.
        ConversionSettingsHolder converter = new ConversionSettingsHolder(this.converterSettings);
        return converter.Process(document, options, cancellationToken);
    }
}
