// An enum of the library; its members are the ones its files use.
internal enum BorderStyle2
{
    Dotted,
    Dashed,
    Hair,
    Thin,
    Medium,
    Thick,
    None,
    Double,
    DashDot,
    DashDotDot,
    SlantedDashDot,
    MediumDashed,
    MediumDashDot,
    MediumDashDotDot
}
