// An enum of the library; its members are the ones its files use.
internal enum Anchor2
{
    None,
    Custom,
    Points,
    Absolute
}
