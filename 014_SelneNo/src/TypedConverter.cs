/*
 * Builds a descriptor for the given Type, with adkv set to ConverterKind.Typed.
 */
using System;


internal sealed class TypedConverter : BaseDescriptor
{
    public TypedConverter(Type type) : base(type)
    {
        adkv = ConverterKind.Typed;
    }
} //end class TypedConverter
