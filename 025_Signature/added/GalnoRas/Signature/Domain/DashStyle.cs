namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Line dash style of a signature border.
    /// </summary>
    public enum DashStyle
    {
        Solid,
        Dash,
        DashDot,
        DashDotDot,
        DashLongDash,
        DashLongDashDot,
        RoundDot,
        SquareDot
    }
}
