/// <summary>
/// Seven story kinds with explicit, contiguous values 0 to 6; Main is 0.
/// </summary>
internal enum StoryKind
{
    Main = 0,
    Footnote = 1,
    Header = 2,
    Comment = 3,
    Endnote = 4,
    Textbox = 5,
    HeaderTextBox = 6
}
