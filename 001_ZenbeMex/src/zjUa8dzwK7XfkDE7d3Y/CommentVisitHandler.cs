/*
 * Handles the start and end of comment nodes during a document visit: a comment goes either to the
 * body handler or, in mode s2a.e, is registered and bracketed by matching open and close calls on
 * context.kb().
 */
using ZenbeMex;
using ZenbeMex.Math;

namespace zjUa8dzwK7XfkDE7d3Y;

internal sealed class CommentVisitHandler
{
    [mhb]
    private readonly r2a context;

    private readonly k2a paragraphTracker;

    private readonly q2a commentRegistry;

    private readonly E1a bodyHandler;

    private readonly j2a scope;

    internal CommentVisitHandler(r2a context, k2a paragraphTracker, q2a commentRegistry, E1a bodyHandler, j2a scope)
    {
        this.context = context;
        this.paragraphTracker = paragraphTracker;
        this.commentRegistry = commentRegistry;
        this.bodyHandler = bodyHandler;
        this.scope = scope;
    }

    internal VisitorAction VisitCommentStart(Comment comment)
    {
        // Comments inside an OfficeMath node are skipped with their children unless context.cb()
        // is true, and the flag stays unchanged.
        if (comment.ParentNode is OfficeMath && !context.cb())
        {
            return VisitorAction.SkipThisNode;
        }
        context.Nb(true);
        if (context.Qa())
        {
            bodyHandler.t(comment);
            return VisitorAction.Continue;
        }
        if (context.lb() == s2a.e)
        {
            // If x reports the comment, the flag is cleared again and its children are skipped.
            if (commentRegistry.x(comment))
            {
                context.Nb(false);
                return VisitorAction.SkipThisNode;
            }
            commentRegistry.M(comment);
            paragraphTracker.s();
            scope.m();
            // This key matches the close call in VisitCommentEnd, so the two stay paired, and the
            // author follows under a second key.
            context.kb().vJ1RIb(iEb.i(-612609502));
            context.kb().vJ1RIl(iEb.i(-612899388), comment.Author);
            commentRegistry.N(comment);
            return VisitorAction.Continue;
        }
        return VisitorAction.Continue;
    }

    internal VisitorAction VisitCommentEnd()
    {
        if (context.lb() == s2a.e)
        {
            // Closes what VisitCommentStart opened and unwinds scope.m; the flag is cleared in
            // every mode.
            context.kb().vJ1RIc(iEb.i(-612609502));
            scope.n();
        }
        context.Nb(false);
        return VisitorAction.Continue;
    }
}
