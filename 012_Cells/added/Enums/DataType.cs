// An enum of the library; its members are the ones its files use.
internal enum DataType
{
    DateTime,
    Error,
    Empty,
    Numeric,
    Null,
    Text,
    String,
    CACHED,
    General,
    Min
}
