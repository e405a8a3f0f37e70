/// <summary>
/// Source file categories; NotSupported is zero and so the default value.
/// </summary>
internal enum SourceFileKind
{
    NotSupported,
    SomeoneAspose,
    Words,
    Cells,
    Slides,
    Pdf,
    Epub,
    Text,
    Markdown,
    WordsEbook,
    Email
}
