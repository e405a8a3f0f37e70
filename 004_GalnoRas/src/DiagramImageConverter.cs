/*
 * Builds the Aspose.Diagram ImageSaveOptions used to render a diagram as an image in the requested
 * format. ConvertItem maps the format to a factory method, runs it, then applies the shared
 * resolution and default-font settings. The JPEG and TIFF factories read format-specific settings
 * from the options, and every other known format, and any unknown one, gets plain PNG options. The
 * BMP and GIF factories live on FactoryHolder, and their delegates are cached in its static
 * fields.
 */
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System;
using System.Collections.Generic;

internal sealed partial class DiagramImageConverter : LoadConverterBase<Diagram, ImageSaveOptions> {
    public override ImageSaveOptions ConvertItem(
      Diagram diagram,
      QuavaLioptions options) {
        // The map is rebuilt on every call. The Bmp and Gif entries reuse delegates kept in
        // FactoryHolder's static fields, which the ??= assignment creates the first time they are
        // null, while the other entries get new delegates each time.
        Dictionary<ImageFileType, DiagramImageConverter.OptionsFactory> dictionary = new Dictionary<ImageFileType, DiagramImageConverter.OptionsFactory> {
      {
        ImageFileType.Bmp,
        DiagramImageConverter.FactoryHolder.BmpFactory ?? (DiagramImageConverter.FactoryHolder.BmpFactory = new DiagramImageConverter.OptionsFactory(DiagramImageConverter.FactoryHolder.Instance.CreateBmpOptions))
      },
      {
        ImageFileType.Jpeg,
        new DiagramImageConverter.OptionsFactory(this.CreateJpegOptions)
      },
      {
        ImageFileType.Jpg,
        new DiagramImageConverter.OptionsFactory(this.CreateJpegOptions)
      },
      {
        ImageFileType.Tif,
        new DiagramImageConverter.OptionsFactory(this.CreateTiffOptions)
      },
      {
        ImageFileType.Tiff,
        new DiagramImageConverter.OptionsFactory(this.CreateTiffOptions)
      },
      {
        ImageFileType.Psd,
        new DiagramImageConverter.OptionsFactory(this.CreatePngOptions)
      },
      {
        ImageFileType.Ico,
        new DiagramImageConverter.OptionsFactory(this.CreatePngOptions)
      },
      {
        ImageFileType.Gif,
        DiagramImageConverter.FactoryHolder.GifFactory ?? (DiagramImageConverter.FactoryHolder.GifFactory = new DiagramImageConverter.OptionsFactory(DiagramImageConverter.FactoryHolder.Instance.CreateGifOptions))
      }
    };
        // The cast throws InvalidCastException unless options are ImageQuavaLioptions.
        ImageFileType format = ((ImageQuavaLioptions)options).Format;
        DiagramLoadOptions diagramLoadOptions = SourceLoadOptions as DiagramLoadOptions ?? new DiagramLoadOptions();
        // Any format that has no entry in the map falls back to PNG options, just as Psd and Ico
        // do.
        ImageSaveOptions imageSaveOptions = !dictionary.ContainsKey(format) ? this.CreatePngOptions(options) : dictionary[format](options);
        // A single resolution is applied, the larger of the two axes: 96 horizontal and 300
        // vertical gives 300.
        imageSaveOptions.Resolution = (float)Math.Max(((ImageQuavaLioptions)options).HorizontalResolution, ((ImageQuavaLioptions)options).VerticalResolution);
        // The font from the load options is carried over only when it is set. Otherwise the save
        // options keep their own default.
        if (!string.IsNullOrEmpty(diagramLoadOptions.DefaultFont))
            imageSaveOptions.DefaultFont = diagramLoadOptions.DefaultFont;
        return imageSaveOptions;
    }

    /// <summary>
    /// Only the quality setting is taken from the JPEG options.
    /// </summary>
    private ImageSaveOptions CreateJpegOptions(QuavaLioptions options) {
        return new ImageSaveOptions(SaveFileFormat.Jpeg) { JpegQuality = ((ImageQuavaLioptions)options).JpegOptions.Quality };
    }

    private ImageSaveOptions CreateTiffOptions(QuavaLioptions options) {
        ImageSaveOptions imageSaveOptions = new ImageSaveOptions(SaveFileFormat.Tiff);
        // TiffCompressionMapper sets the compression from the conversion options.
        TiffCompressionMapper.ApplyTiffCompression(imageSaveOptions, options);
        return imageSaveOptions;
    }

    /// <summary>
    /// The options are ignored. This serves PNG, PSD, ICO and the fallback for unmapped formats.
    /// </summary>
    private ImageSaveOptions CreatePngOptions(QuavaLioptions options) {
        return new ImageSaveOptions(SaveFileFormat.Png);
    }

    [Serializable]
    private sealed partial class FactoryHolder {
        /// <summary>
        /// This is the single target object for the BMP and GIF factory delegates.
        /// </summary>
        public static readonly DiagramImageConverter.FactoryHolder Instance = new DiagramImageConverter.FactoryHolder();
        public static DiagramImageConverter.OptionsFactory BmpFactory;
        public static DiagramImageConverter.OptionsFactory GifFactory;
    }

    /// <summary>
    /// Every factory shares this signature, so the format map can hold them all.
    /// </summary>
    private delegate ImageSaveOptions OptionsFactory(QuavaLioptions options);
}
