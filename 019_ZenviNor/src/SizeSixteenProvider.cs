/// <summary>
/// Item kind with a size of 16.
/// </summary>
internal sealed class SizeSixteenProvider : ItemKindBase
{
    /// <summary>
    /// Gets the size.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize() { return 16.0; }

}
