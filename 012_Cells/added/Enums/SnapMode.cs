// An enum of the library; its members are the ones its files use.
internal enum SnapMode
{
    None,
    Grid,
    Default
}
