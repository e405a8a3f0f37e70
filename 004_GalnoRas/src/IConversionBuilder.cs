/// <summary>
/// Fluent conversion setup in which every method except GetHooks returns IConversionBuilder, so
/// calls chain. Sources come from a path, several paths, or factory delegates yielding one stream
/// or a stream array. Other FromStreamFactory overloads take delegates yielding converter settings,
/// load options from a ConversionLoader, convert options from a ConvertContext, or output streams
/// from a SaveContext or SavePageContext. OnConverted registers actions taking a ConvertedContext,
/// a ConvertedPageContext or a Stream, and WithCompression passes compression options. Build also
/// returns the builder, while GetHooks returns ConversionHooks.
/// </summary>
internal interface IConversionBuilder
{
    IConversionBuilder FromPath(string p0);

    IConversionBuilder FromPaths(string[] p0);

    IConversionBuilder FromStreamFactory(System.Func<System.IO.Stream> p0);

    IConversionBuilder FromStreamFactory(System.Func<System.IO.Stream[]> p0);

    IConversionBuilder FromStreamFactory(System.Func<GalnoRas.Conversion.ConverterSettings> p0);

    IConversionBuilder FromStreamFactory(System.Func<ConversionLoader, GalnoRas.Conversion.Options.Load.LoadOptions> p0);

    IConversionBuilder FromStreamFactory(System.Func<GalnoRas.Conversion.ConvertContext, GalnoRas.Conversion.Options.Convert.QuavaLioptions> p0);

    IConversionBuilder Configure(string p0);

    IConversionBuilder FromStreamFactory(System.Func<GalnoRas.Conversion.SaveContext, System.IO.Stream> p0);

    IConversionBuilder FromStreamFactory(System.Func<GalnoRas.Conversion.SavePageContext, System.IO.Stream> p0);

    IConversionBuilder OnConverted(System.Action<GalnoRas.Conversion.ConvertedContext> p0);

    IConversionBuilder OnConverted(System.Action<GalnoRas.Conversion.ConvertedPageContext> p0);

    IConversionBuilder WithCompression(GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions p0);

    IConversionBuilder OnConverted(System.Action<System.IO.Stream> p0);

    IConversionBuilder Build();

    ConversionHooks GetHooks();
}
