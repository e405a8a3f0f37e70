/// <summary>
/// Bit flags: None is 0, and Page to Group take one bit each, from 0x1 to 0x8000, combining with |,
/// e.g. Page | Line = 0x21.
/// </summary>
[global::System.Flags]
internal enum LayoutEntityFlags : int
{
    None,
    Page = 0x1,
    Column = 0x2,
    Table = 0x4,
    Row = 0x8,
    Cell = 0x10,
    Line = 0x20,
    Span = 0x40,
    Warp = 0x80,
    Footnote = 0x100,
    Endnote = 0x200,
    HeaderFooter = 0x400,
    TextBox = 0x800,
    Comment = 0x1000,
    NoteSeparator = 0x2000,
    Note = 0x4000,
    Group = 0x8000
}
