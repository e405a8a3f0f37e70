// An enum of the library; its members are the ones its files use.
internal enum TextDirection2
{
    LeftToRight,
    RightToLeft,
    Context,
    Automatic
}
