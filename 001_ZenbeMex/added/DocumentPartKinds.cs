// Flags of document part kinds that ancestor look-ups combine; members from their uses.
[System.Flags]
internal enum DocumentPartKinds
{
    Cell = 1 << 0,
    Column = 1 << 1,
    Comment = 1 << 2,
    Endnote = 1 << 3,
    Footnote = 1 << 4,
    HeaderFooter = 1 << 5,
    Line = 1 << 6,
    NestedTable = 1 << 7,
    Note = 1 << 8,
    NoteSeparator = 1 << 9,
    Page = 1 << 10,
    Row = 1 << 11,
    Span = 1 << 12,
    Table = 1 << 13,
    TextBox = 1 << 14
}
