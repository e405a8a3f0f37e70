/*
 * Exposes the Id of a wrapped CommentRangeStart as a node property, while writes to Id go to a
 * second, separately cached start.
 */
using ZenbeMex;

internal sealed class CommentStartNode : DocumentNodeItem, IIntHolder, IStyledChange
{
    private readonly CommentRangeStart commentStart;
    private CommentRangeStart cachedStart;

    internal CommentStartNode(CommentRangeStart o)
      : base(o)
    {
        this.commentStart = o;
    }

    internal CommentRangeStart CachedStart() => this.cachedStart;

    internal void CachedStart(CommentRangeStart val) => this.cachedStart = val;

    public int Id
    {
        get => this.commentStart.Id;
        set
        {
            // Setting Id before CachedStart has been given a value does nothing, and reads keep
            // returning the wrapped start's Id either way.
            if (this.CachedStart() != null)
            {
                this.CachedStart().Id = value;
            }
        }
    }
}
