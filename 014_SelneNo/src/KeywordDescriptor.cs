/*
 * Type descriptor for an interface type, with its kind fixed to Interface.
 */
using System;

internal sealed class KeywordDescriptor : TypeCodeDescriptor
{
    public KeywordDescriptor(Type interfaceType)
        : base(interfaceType)
    {
        this.Kind = ConverterKind.Interface;
    }
}
