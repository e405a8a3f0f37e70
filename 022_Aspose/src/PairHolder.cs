/// <summary>
/// Mutable holder that pairs a PrimaryOptions value with a ByteBlockHandler value. Each setter
/// stores its argument as given and each getter returns it, with no validation.
/// </summary>
internal sealed class PairHolder
{
    private PrimaryOptions primary;

    private ByteBlockHandler secondary;

    public PairHolder()
    {
    }

    public PrimaryOptions GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(PrimaryOptions value)
    {
        this.primary = value;
    }

    public ByteBlockHandler GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(ByteBlockHandler value)
    {
        this.secondary = value;
    }
}
