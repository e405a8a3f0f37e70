/// <summary>
/// Item kind whose kind value is the constant 185.
/// </summary>
internal sealed class ValueProvider : ItemKindBase
{
    // Virtual methods
    internal override double GetKindValue() => 185d;
}
