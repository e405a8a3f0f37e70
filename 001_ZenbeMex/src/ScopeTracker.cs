/*
 * Keeps a stack of eup scopes and forwards paragraphs or tables to the innermost one. A mark made
 * while no scope is open is silently dropped.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class ScopeTracker {
    private readonly bool suppress;
    private readonly Stack<eup> scopes = new Stack<eup>();

    internal ScopeTracker(bool suppress) => this.suppress = suppress;

    /// <summary>
    /// Pop throws InvalidOperationException on an empty stack. With suppress set, the scope is
    /// still removed, but bbpx is not called on it.
    /// </summary>
    internal void EndBlock() {
        eup scope = this.scopes.Pop();
        if (this.suppress)
            return;
        scope.bbpx();
    }

    /// <summary>
    /// Uses ArgumentSet.byxq as the default arguments.
    /// </summary>
    internal void Mark(Paragraph paragraph) => this.MarkWith(paragraph, ArgumentSet.byxq);

    internal void MarkWith(Paragraph paragraph, ArgumentSet arguments) {
        if (this.scopes.Count == 0)
            return;
        this.scopes.Peek().bbpx((CompositeNode)paragraph, new lsq(arguments));
    }

    internal void MarkTable(ZenbeMex.Tables.Table table, ArgumentSet arguments) {
        if (this.scopes.Count == 0)
            return;
        this.scopes.Peek().bbpx((CompositeNode)table, new lsq(arguments));
    }
}
