// An enum of the library; its members are the ones its files use.
internal enum Axis
{
    Stacked,
    Line,
    Column,
    Primary,
    Secondary,
    None,
    Category,
    Value,
    Series
}
