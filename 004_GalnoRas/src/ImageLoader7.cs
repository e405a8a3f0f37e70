/*
 * Loads PSD, AI and PSB images, the types listed in CanLoad. It first tries a
 * PsdDocumentInfoProvider, and if that Load throws, it hands the settings' stream to a
 * PdfDocumentHandler instead.
 */
using GalnoRas.Conversion.FileTypes;

using GalnoRas.Conversion.Options.Load;


using System.Collections.Generic;

internal sealed partial class ImageLoader7 : LoaderBase {
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] {
        ImageFileType.Psd,
        ImageFileType.Ai,
        ImageFileType.Psb
    };

    public override IConvertibleDocument Load(ConversionLoader settings) {
        // When the load options are of any other type, or are missing, PSD defaults are used.
        var imageSettings = (settings.GetLoadOptions() as ImageLoadOptions) ?? 
                            new ImageLoadOptions { Format = ImageFileType.Psd };
        var aspose = new PsdDocumentInfoProvider(settings.WithLoadOptions(imageSettings));
        try {
            aspose.Load();
            return aspose;
        } catch {
            return new PdfDocumentHandler(ConversionLoader.FromStream(settings.GetStream(), a => a.GetLoadOptions()));
        }
    }

    public static ImageLoader7 Create(GalnoRas.Conversion.ConverterSettings settings) {
        return new ImageLoader7(settings);
    }
}
