// An enum of the library; its members are the ones its files use.
internal enum ItemOwner
{
    Clockwise,
    Left,
    LeftRight,
    Upside,
    Rotated,
    Stacked,
    Vertical
}
