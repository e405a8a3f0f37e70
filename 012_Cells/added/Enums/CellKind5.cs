// An enum of the library; its members are the ones its files use.
internal enum CellKind5
{
    SharePoint = 4,
    Xml = 5,
    QueryTable = 6,
    Range = 7,
    Kind3 = 3,
    Kind2 = 2,
    Kind0 = 0,
    Linked = 8,
    List = 9,
    None = 10,
    PivotTable = 11,
    Normal = 12,
    PivotCell = 13,
    BuiltIn = 14
}
