// An enum of the library; its members are the ones its files use.
internal enum ModeKind5
{
    Custom,
    Yes,
    No,
    Day,
    First,
    Second,
    Default
}
