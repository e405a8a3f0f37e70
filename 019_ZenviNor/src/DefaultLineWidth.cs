/// <summary>
/// Размер 14
/// </summary>
internal sealed class DefaultLineWidth : ItemKindBase
{
    /// <summary>
    /// Constant override: every instance reports size 14, whatever its state.
    /// </summary>
    internal override double GetSize()
    {
        return 14;
    }
}
