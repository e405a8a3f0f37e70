using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;

/// <summary>Represents handler to load MD document.</summary>
internal sealed partial class PresentationFormats2 : LoaderBase
{
    #region Instance Members

    /// <summary>
    /// Gets supported formats.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<FileType> CanLoad = new[]
    {
        WordProcessingFileType.Md
    };

    /// <summary>
    /// Creates document instance.
    /// </summary>
    /// <param name="stream">Document loader.</param>
    /// <returns>Converter document instance.</returns>
    public override IConvertibleDocument CreateLoader(ConversionLoader stream)
    {
        // Markdown, the only type in CanLoad, is opened by the word-processing document loader.
        return new WordDocumentLoader3(stream);
    }

    /// <summary>
    /// Creates handler instance from <see cref="ConverterSettings"/>.
    /// </summary>
    /// <param name="converterSettings">Converter settings.</param>
    /// <returns>Handler instance.</returns>
    public static PresentationFormats2 Create(ConverterSettings converterSettings)
    {
        // Factory used in place of a public constructor, taking the converter settings.
        return new PresentationFormats2(converterSettings);
    }

    #endregion
}
