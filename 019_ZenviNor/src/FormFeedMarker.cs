/// <summary>
/// Represents a form-feed character (U+000C) as a document node whose name and text are that single
/// character. Visiting a state calls Open on it, and IndexOf returns 0.
/// </summary>
internal sealed class FormFeedMarker : NamedNodeBase
{
    public static readonly string FormFeed = new string(new char[] { '\u000C' });

    public override string GetName()
    {
        return FormFeed;
    }

    public override void Accept(IDocumentState state)
    {
        state.Open();
    }

    public override int IndexOf(string text)
    {
        return 0;
    }

    public override string ToString()
    {
        return FormFeed;
    }
}
