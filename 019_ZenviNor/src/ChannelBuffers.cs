/// <summary>
/// Holds a primary and a secondary ushort array: setters store the caller's array reference as
/// given, and getters return that same array, which is null until set.
/// </summary>
internal sealed class ChannelBuffers
{
    private ushort[] primaryValues;

    private ushort[] secondaryValues;

    public ushort[] GetPrimaryValues()
    {
        return this.primaryValues;
    }

    public void SetPrimaryValues(ushort[] a)
    {
        this.primaryValues = a;
    }

    public ushort[] GetSecondaryValues()
    {
        return this.secondaryValues;
    }

    public void SetSecondaryValues(ushort[] a)
    {
        this.secondaryValues = a;
    }
}
