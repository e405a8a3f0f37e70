/// <summary>
/// Keeps a context source and a string matcher fixed at construction, while the document, the two
/// entries, the state stack and the completion flag stay unset and mutable.
/// </summary>
internal sealed class ContextBuilder3
{
    private DocumentState document;
    private readonly ContextSource source;
    private readonly IStringMatcher matcher;
    private ContextEntry firstEntry;
    private ContextEntry secondEntry;
    private StateStack2 states;
    private bool isComplete;


    private ContextBuilder3(ContextSource source, IStringMatcher matcher)
    {
        this.source = source;
        this.matcher = matcher;
    }
}
