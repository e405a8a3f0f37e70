/// <summary>
/// Wraps a style value together with a length parsed from it.
/// </summary>
internal sealed class ProfileWrapper : StyleValueBase
{
    private readonly CssLength length;

    private ProfileWrapper(ValueCodeBase value) : base(value)
    {
        this.length = CssLength.Create(value);
    }

    ///  <summary>
    /// Creates a wrapper for the specified value.
    ///  </summary>
    ///  <param name="value">The value.</param>
    ///  <returns>The wrapper.</returns>
    internal static ProfileWrapper Create(ValueCodeBase value)
    {
        return new ProfileWrapper(value);
    }

    /// <summary>
    /// Returns true only when the parsed length is auto.
    /// </summary>
    public bool IsSet()
    {
        return this.length.IsAuto();
    }

    public CssMeasure AsInfo()
    {
        return this.length;
    }
}
