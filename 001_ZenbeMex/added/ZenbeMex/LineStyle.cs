namespace ZenbeMex
{
    // Public enumeration the library files use; members from their uses.
    public enum LineStyle
    {
        None,
        DashDotStroker,
        DashLargeGap,
        DashSmallGap,
        Dot,
        DotDash,
        DotDotDash,
        Double,
        DoubleWave,
        Emboss3D,
        Engrave3D,
        Hairline,
        Inset,
        Outset,
        Single,
        Thick,
        ThickThinLargeGap,
        ThickThinMediumGap,
        ThickThinSmallGap,
        ThinThickLargeGap,
        ThinThickMediumGap,
        ThinThickSmallGap,
        ThinThickThinLargeGap,
        ThinThickThinMediumGap,
        ThinThickThinSmallGap,
        Triple,
        Wave
    }
}
