// An enum of the library; its members are the ones its files use.
internal enum Alignment
{
    Full,
    Header,
    Corner,
    Data,
    Column,
    ColumnHeader,
    RowHeaderTitle,
    Value
}
