/// <summary>
/// Abstract converter whose subclasses implement Convert. It always reports that null is allowed
/// and gives its node kind as Converter.
/// </summary>
internal abstract class ConverterBase2<T0> : ValueConverter3<T0>
{
    protected internal abstract bool Convert(ValueWriter writer, T0 value, SerializationContext context, ref WriteState state);

    protected ConverterBase2()
    {
    }

    internal override bool AllowsNull()
    {
        return true;
    }

    private protected sealed override NodeKindEnum GetKind()
    {
        return NodeKindEnum.Converter;
    }
}
