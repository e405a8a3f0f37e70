/// <summary>
/// Factory whose three overrides each create and return a new instance of a fixed concrete type on
/// every call.
/// </summary>
internal sealed class ConverterFactory3 : SignatureProviderBase2
{
    public override FormatterBase CreateVerifier() => new NestedListFormatter();

    public override ProcessorBase CreateOptions() => new DefaultProcessor();

    public override UrlBuilderBase CreateSigner() => new MarkdownRenderer();
}
