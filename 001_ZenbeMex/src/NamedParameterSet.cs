/// <summary>
/// Supplies four fixed names to the NamedAttributeBuilder base constructor and adds no behaviour of
/// its own.
/// </summary>
internal sealed class NamedParameterSet : NamedAttributeBuilder
{
    internal NamedParameterSet()
        : base(
            "IntegrityFormatException",
            "IntegrityFormatExceptionMessage",
            "IntegrityFormatExceptionKeyIncompatibility",
            "IntegrityFormatExceptionKu")
    {
    }
}
