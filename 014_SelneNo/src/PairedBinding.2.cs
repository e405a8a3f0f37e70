/// <summary>
/// A binding that holds two region targets.
/// </summary>
internal class PairedBinding : BindingBase
{
    /// <summary>
    /// The first target.
    /// </summary>
    private IRegion firstTarget;

    /// <summary>
    /// The second target.
    /// </summary>
    private IRegion secondTarget;

    public PairedBinding()
    {
    }

    public override object GetFirstTarget()
    {
        return this.firstTarget;
    }

    public override void SetFirstTarget(object value)
    {
        // A value that is not an IRegion throws InvalidCastException; null is stored as is.
        this.firstTarget = (IRegion)value;
    }

    public override object GetSecondTarget()
    {
        return this.secondTarget;
    }

    public override void SetSecondTarget(object value)
    {
        this.secondTarget = (IRegion)value;
    }
}
