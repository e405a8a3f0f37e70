/// <summary>
/// Plain holder for a title, an author and a subject string, each null until set.
/// </summary>
internal sealed class DocumentSummary
{
    internal DocumentSummary()
    { }

    internal string Title;
    internal string Author;
    internal string Subject;
}
