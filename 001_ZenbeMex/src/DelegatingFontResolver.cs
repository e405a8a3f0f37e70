/*
 * Builds one ConverterRegistry from the resolver source at construction. Every CreateConverter
 * call then returns that registry's converter for the given source.
 */
using System;

internal sealed class DelegatingFontResolver : ConverterFactory
{
    private readonly ConverterRegistry registry;

    public DelegatingFontResolver(ResolverSource source)
    {
        registry = new ConverterRegistry(source);
    }

    public override Func<ConversionInput, object> CreateConverter(ConverterSource source)
    {
        return registry.GetConverter(source);
    }
}
