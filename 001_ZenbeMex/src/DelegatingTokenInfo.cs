/*
 * Wraps another IFieldProcessor and forwards most queries to it. It presents the field as
 * read-only and not hidden, and exposes no bookmark, field start or field end.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class DelegatingTokenInfo : IFieldProcessor
{
    private readonly IFieldProcessor inner;

    internal DelegatingTokenInfo(IFieldProcessor inner)
    {
        this.inner = inner;
    }

    /// <summary>
    /// Always reports non-editable, whatever the wrapped processor says.
    /// </summary>
    bool IFieldProcessor.IsEditable()
    {
        return false;
    }

    bool IFieldProcessor.HasSeparator
    {
        get { return inner.HasSeparator; }
    }

    bool IFieldProcessor.IsLocked
    {
        get { return inner.IsLocked; }
    }

    bool IFieldProcessor.IsDirty
    {
        get { return inner.IsDirty; }
    }

    bool IFieldProcessor.IsNested
    {
        get { return inner.IsNested; }
    }

    bool IFieldProcessor.IsUpdated
    {
        get { return inner.IsUpdated; }
    }

    bool IFieldProcessor.IsUnlinked
    {
        get { return inner.IsUnlinked; }
    }

    string IFieldProcessor.Code
    {
        get { return inner.Code; }
    }

    Position2 IFieldProcessor.ChildNodeType()
    {
        return inner.ChildNodeType();
    }

    Position2 IFieldProcessor.NodeType()
    {
        return inner.NodeType();
    }

    string IFieldProcessor.Result
    {
        get { return inner.Result; }
    }

    /// <summary>
    /// Returns null instead of the wrapped processor's bookmark, so callers see no bookmark through
    /// this wrapper.
    /// </summary>
    Bookmark IFieldProcessor.BookmarkValue()
    {
        return null;
    }

    int IFieldProcessor.Position()
    {
        return inner.Position();
    }

    int IFieldProcessor.CountStyledRuns(Paragraph paragraph, Style style)
    {
        return inner.CountStyledRuns(paragraph, style);
    }

    /// <summary>
    /// Field end and field start both come back as null, while Position, Code and Result still come
    /// from the wrapped processor.
    /// </summary>
    FieldEnd IFieldProcessor.EndField()
    {
        return null;
    }

    FieldStart IFieldProcessor.StartField()
    {
        return null;
    }

    bool IFieldProcessor.IsMarked()
    {
        return inner.IsMarked();
    }

    /// <summary>
    /// Always reports visible, regardless of the wrapped processor.
    /// </summary>
    bool IFieldProcessor.IsHidden()
    {
        return false;
    }
}
