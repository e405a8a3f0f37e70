[Label]
internal sealed partial class DefaultLayoutOptions : ImageOptionsBase2
{
    /// <summary>
    /// Leaves every value to the base dictionary constructor, so no defaults are set here.
    /// </summary>
    public DefaultLayoutOptions(System.Collections.Generic.Dictionary<string, object> options) : base(options)
    {
    }
    /// <summary>
    /// Defaults to three scale factors of 1.0 and two shifts of 0.0.
    /// </summary>
    public DefaultLayoutOptions()
    {
        this.SetScaleFactors(new System.Collections.Generic.List<double>
        {
            1.0,
            1.0,
            1.0
        });
        this.SetShifts(new System.Collections.Generic.List<double>
        {
            0.0,
            0.0
        });
    }
}
