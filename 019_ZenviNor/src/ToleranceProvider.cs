/// <summary>
/// Item kind whose default value is the constant 44.0.
/// </summary>
internal sealed class ToleranceProvider : global::ItemKindBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultValue()
    {
        return 44.0;
    }
}
