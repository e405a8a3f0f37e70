internal sealed partial class ChangeFactory : ConvertingEventArgs
{
    /// <summary>
    /// Page change: kind Page, with only the page index set from b.
    /// </summary>
    internal static ChangeFactory Create(string a, int b)
    {
        ChangeFactory c = new ChangeFactory(a, ChangeKind2.Page);
        c.SetPageIndex(b);
        return c;
    }

    /// <summary>
    /// Like the page overload, but with kind PageWithScope and the scope b also recorded through
    /// SetFormat.
    /// </summary>
    internal static ChangeFactory Create(string a, ChangeScope b, int c)
    {
        ChangeFactory d = new ChangeFactory(a, ChangeKind2.PageWithScope);
        d.SetPageIndex(c);
        d.SetFormat(b);
        return d;
    }

    internal static ChangeFactory Create(string a)
    {
        return new ChangeFactory(a, ChangeKind2.Document);
    }

    /// <summary>
    /// Range change: c is passed to SetLength and l to SetOffset, so length comes before offset.
    /// </summary>
    internal static ChangeFactory Create(string a, ChangeScope b, long c, long l)
    {
        ChangeFactory d = new ChangeFactory(a, ChangeKind2.Range);
        d.SetFormat(b);
        d.SetLength(c);
        d.SetOffset(l);
        return d;
    }

    /// <summary>
    /// Same as Create(a), but with kind Default instead of Document.
    /// </summary>
    internal static ChangeFactory CreateDefault(string a)
    {
        return new ChangeFactory(a, ChangeKind2.Default);
    }
}
