namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Line dash style of an image signature border.
    /// </summary>
    public enum ExtendedDashStyle
    {
        Default,
        NotDefined,
        Solid,
        Dash,
        DashDot,
        Dot,
        LongDash,
        LongDashDot,
        LongDashDotDot,
        ShortDash,
        ShortDashDot,
        ShortDashDotDot,
        ShortDot
    }
}
