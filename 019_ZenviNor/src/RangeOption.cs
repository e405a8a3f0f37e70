/// <summary>
/// Transformer option with level -1.
/// </summary>
internal sealed partial class RangeOption : Transformer
{
    /// <summary>
    /// Gets the codes.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override int[] GetCodes() { return new int[2] { 0, 100 }; }

    /// <summary>
    /// Gets the level.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetLevel() { return -1; }

    /// <inheritdoc/>
    protected override bool TryCreate(Transformer source, out Transformer result)
    {
        // Copies the weight and count from another RangeOption. Any other Transformer yields
        // false, with result left null.
        result = null;
        RangeOption option = source as RangeOption;
        if (option == null)
        {
            return false;
        }
        result = new RangeOption(option.GetWeight(), option.GetCount());
        return true;
    }

    /// <inheritdoc/>
    protected override bool TryCreate(int level, double weight, int count, out Transformer result)
    {
        // Only a level equal to GetLevel, which is -1, builds a RangeOption from the given weight
        // and count. Any other level returns false with result null.
        result = null;
        if (level == GetLevel())
        {
            result = new RangeOption(weight, count);
            return true;
        }
        return false;
    }

}
