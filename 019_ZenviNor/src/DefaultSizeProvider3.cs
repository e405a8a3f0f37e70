/// <summary>
/// Item kind whose default size is always the fixed value 341.
/// </summary>
internal sealed class DefaultSizeProvider3 : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultSize()
    {
        return 341d;
    }
}
