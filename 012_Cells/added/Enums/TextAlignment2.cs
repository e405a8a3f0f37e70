// An enum of the library; its members are the ones its files use.
internal enum TextAlignment2
{
    Center,
    Left,
    Right,
    Top,
    Bottom,
    Near,
    Automatic,
    FLAG_SPET_ISSCALE,
    Far,
    Distributed,
    Middle
}
