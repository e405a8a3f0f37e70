// An enum of the library; its members are the ones its files use.
internal enum FlagIndex
{
    Cut,
    Copy,
    Paste,
    Separator1,
    AddRow,
    Insert,
    InsertRow,
    InsertColumn,
    Delete,
    DeleteRow,
    DeleteColumn,
    ClearContents,
    Separator2,
    InsertComment,
    DeleteComment,
    Separator3,
    FormatCells,
    Hyperlink,
    EditHyperlink,
    OpenHyperlink,
    RemoveHyperlink,
    Hide,
    UnHide
}
