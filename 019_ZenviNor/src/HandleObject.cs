/*
 * Represents a handle linked to a node, keeping only an id into a static name table shared by
 * every instance; equality compares the handle text first and then the node's children.
 */
using System.Collections.Generic;

internal sealed class HandleObject : InstanceValue
{
    private static readonly ResourceTable3 names = new ResourceTable3();

    private readonly Node3 node;

    private int nameId = -1;

    /// <summary>
    /// Built without a source token, so the base receives -1 for both start and end.
    /// </summary>
    public HandleObject(string handle, Node3 node)
        : base(-1, -1)
    {
        this.ParseHandle(handle);
        this.node = node;
    }

    public HandleObject(KeywordToken token, Node3 node)
        : base(token.GetStart(), token.GetEnd())
    {
        this.ParseHandle(token.GetText());
        this.node = node;
    }

    public string GetHandleString()
    {
        return names.GetString(this.nameId);
    }

    public void ParseHandle(string handle)
    {
        // Only the table id is kept; GetHandleString reads the text back from the shared table by
        // that id.
        names.GetOrAddId(handle, out this.nameId);
    }

    public override ItemKind4 ObjectType
    {
        get { return ItemKind4.Handle; }
    }

    public Node3 GetDocument()
    {
        return this.node;
    }

    public override IEnumerable<IndexRange2> EnumerateRanges()
    {
        // The handle comes first as a token with no position, followed by each range of the node.
        yield return new KeywordToken(this.GetHandleString(), -1, -1);

        foreach (IndexRange2 range in this.GetDocument().EnumerateRanges())
            yield return range;
    }

    public override bool Equals(EqualityHelper other)
    {
        if (ReferenceEquals(this, other))
            return true;

        HandleObject handleObject = other as HandleObject;
        // Handles are compared as strings, so children are compared only when the handle text
        // matches.
        if (handleObject == null || !this.GetHandleString().Equals(handleObject.GetHandleString()))
            return false;

        return EqualityHelper.SequenceEquals<EqualityHelper>(this.GetDocument().GetChildren(), handleObject.GetDocument().GetChildren());
    }
}
