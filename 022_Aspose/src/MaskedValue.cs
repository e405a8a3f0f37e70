// ReSharper disable once CheckNamespace
internal sealed class MaskedValue : ValueNodeBase
{
    private ulong value;

    /// <summary>
    /// Passes 14 to the base; value starts at zero.
    /// </summary>
    public MaskedValue()
        : base(14)
    {
    }
}
