// Kinds the files compare and switch on; members from their uses.
internal enum NodeType2
{
    None,
    Boundary,
    BoundedCursor,
    Branch,
    ColumnBreak,
    Emphasis,
    Empty,
    Fixed,
    ImageOpener,
    LastChild,
    Leaf,
    LinkCloser,
    LinkOpener,
    Linked,
    LinkedRange,
    PageBreak,
    Paragraph,
    RangeEnd,
    RangeStart,
    Row,
    SectionBreak,
    Strikethrough,
    Table
}
