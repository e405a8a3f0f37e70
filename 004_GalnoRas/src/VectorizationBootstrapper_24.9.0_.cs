/*
 * Turns a raster image into SVG when its load options ask for vectorization, and returns a new
 * document loaded from that SVG. Documents that are not ImageDocument3, lack raster load options,
 * or have vectorization off are returned unchanged. The options are copied into a vectorizer
 * configuration, and the result is saved into memory and reloaded through SvgLoader with the
 * stored settings.
 */
using System;
using System.Linq;
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class VectorizationConverter : IConvertProcessor
{
    private readonly ConverterSettings _converterSettings;

    private readonly ImageFileType[] _supportedImageFileTypes = new []
    {
        ImageFileType.Bmp,
        ImageFileType.Gif,
        ImageFileType.Jpeg,
        ImageFileType.Jpg,
        ImageFileType.Png,
        ImageFileType.Tiff,
        ImageFileType.Tif
    };

    public VectorizationConverter(ConverterSettings converterSettings)
    {
        _converterSettings = converterSettings;
    }

    public IConvertibleDocument Process(IConvertibleDocument file, QuavaLioptions quavaLioptions, CancellationToken cancellationToken = default(CancellationToken))
    {
        if (!(file is ImageDocument3))
        {
            return file;
        }

        var rasterImageLoadOptions = file.LoadOptions() as RasterImageLoadOptions;

        if (rasterImageLoadOptions == null || !rasterImageLoadOptions.VectorizationOptions.EnableVectorization)
        {
            return file;
        }

        ImageFileType ift = (ImageFileType)(file.FileType());
        // Both checks must pass, so a raster type outside the list, or any non-raster type, throws
        // NotSupportedException.
        if (!ift.IsRaster || !_supportedImageFileTypes.Contains(ift))
        {
            throw new NotSupportedException("Vectorization is supported only for the following raster formats: " + string.Join(",", _supportedImageFileTypes.Select(t => t.ToString())));
        }

        var vectorizationOptions = rasterImageLoadOptions.VectorizationOptions;

        // Severity drives the trace smoother of a Bezier path builder. Colour limit, line width,
        // size limit and the RGBA background are copied across one to one.
        var configuration = new Aspose.Svg.ImageVectorization.ImageVectorizerConfiguration()
        {
            PathBuilder = new Aspose.Svg.ImageVectorization.BezierPathBuilder()
            {
                TraceSmoother = new Aspose.Svg.ImageVectorization.ImageTraceSmoother(vectorizationOptions.Severity)
            },
            ColorsLimit = vectorizationOptions.ColorsLimit,
            LineWidth = vectorizationOptions.LineWidth,
            BackgroundColor = Aspose.Svg.Drawing.Color.FromRgba(vectorizationOptions.BackgroundColor.R, vectorizationOptions.BackgroundColor.G, vectorizationOptions.BackgroundColor.B, vectorizationOptions.BackgroundColor.A),
            ImageSizeLimit = vectorizationOptions.ImageSizeLimit
        };

        var vectorizer = LoaderFactory2.CreateImageVectorizer();
        vectorizer.Configuration = configuration;

        var svgDoc = vectorizer.Vectorize(file.Content());
        var resourceHandler = new MemoryResourceHandler();
        try
        {
            svgDoc.Save(resourceHandler);
            // The handler's first stream holds the saved SVG, and rewinding it lets the loader
            // read from the start.
            var stream = resourceHandler.Streams[0].Item1;
            stream.Position = 0;
            var loadOptions = new PageDescriptionLanguageLoadOptions()
            {
                Format = PageDescriptionLanguageFileType.Svg
            };
            // The callback ignores its argument and always returns the SVG load options built
            // above.
            ConversionLoader convertFile = ConversionLoader.FromStream(stream, loader =>
            {
                return loadOptions;
            });
            return SvgLoader.FromSettings(_converterSettings).CreateContext(convertFile);
        }
        finally
        {
            ((IDisposable)svgDoc).Dispose();
            ((IDisposable)resourceHandler).Dispose();
        }
    }
}
