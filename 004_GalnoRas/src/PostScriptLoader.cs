internal sealed partial class PostScriptLoader : LoaderBase
{
    /// <summary>
    /// PS is the only file type this loader accepts.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType> CanLoad = new GalnoRas.Conversion.FileTypes.FileType[1] { GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps };

    /// <summary>
    /// Each call returns a new PsDocumentInfoProvider that wraps the given loader.
    /// </summary>
    public override IConvertibleDocument CreateLoader(ConversionLoader loader)
    {
        PsDocumentInfoProvider provider = new PsDocumentInfoProvider(loader);
        return provider;
    }

    /// <summary>
    /// Builds a loader from the converter settings.
    /// </summary>
    public static PostScriptLoader CreateFromSettings(GalnoRas.Conversion.ConverterSettings settings)
    {
        PostScriptLoader loader = new PostScriptLoader(settings);
        return loader;
    }
}
