/*
 * Builds a forward-linked chain of path pieces, each tagged with a label and a kind. Append works
 * only on the last segment. A piece with the same kind and label is concatenated onto that
 * segment's text; otherwise a new segment is linked after it and returned, so callers keep
 * appending to the returned segment.
 */
using System;

internal sealed class PathSegment
{
    private readonly TwoFlagValue taggedOut;

    private readonly string contents;

    private string contentBuffer;

    private PathSegment preceding;

    public PathSegment(string contextOut, string contents, TwoFlagValue taggedOut)
    {
        this.contentBuffer = contextOut;
        this.contents      = contents;
        this.taggedOut     = taggedOut;
    }

    public string GetPath()
    {
        return this.contentBuffer;
    }

    public string GetLabel()
    {
        return this.contents;
    }

    public bool HasLabel()
    {
        return !string.IsNullOrEmpty(this.GetLabel());
    }

    public PathSegment GetNext()
    {
        return this.preceding;
    }

    public bool IsLast()
    {
        return this.GetNext() == null;
    }

    public TwoFlagValue GetKind()
    {
        return this.taggedOut;
    }

    public PathSegment Append(string path)
    {
        return this.Append(path, null, TwoFlagValue.Empty);
    }

    public PathSegment Append(string path, string contents)
    {
        return this.Append(path, contents, TwoFlagValue.Empty);
    }

    public PathSegment Append(string path, TwoFlagValue taggedOut)
    {
        return this.Append(path, null, taggedOut);
    }

    public PathSegment Append(string path, string contents, TwoFlagValue taggedOut)
    {
        if (!this.IsLast())
        {
            throw new InvalidOperationException();
        }

        // For example, an unlabeled Empty-kind segment holding "a" becomes "ab" after Append("b")
        // and returns itself. A later Append("c", "x") then links and returns a new segment "c"
        // with label x.
        if (this.GetKind() == taggedOut && this.GetLabel() == contents)
        {
            this.contentBuffer += path;

            return this;
        }

        this.preceding = new PathSegment(path, contents, taggedOut);

        return this.preceding;
    }
}
