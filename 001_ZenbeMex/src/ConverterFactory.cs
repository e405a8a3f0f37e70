/*
 * Abstract base whose subclasses turn a ConverterSource into a conversion function.
 */
using System;

internal abstract class ConverterFactory {
    public abstract Func<ConversionInput, object> CreateConverter(ConverterSource source);

    protected ConverterFactory() {
    }
}
