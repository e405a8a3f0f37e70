/*
 * Dumps an expression tree as indented text for debugging. ToText creates one DumpContext with a
 * fresh StringBuilder, indent 0 and a new set of ConversionContext2 nodes, then starts the visit
 * through bxyx. Each Visit method writes labelled values through context.cscx. Child collections
 * are written in a nested context taken from csdd: csdc runs before each item and csde closes the
 * section afterwards. VisitNode checks the boolean result of cscx(node). When it is true the
 * node's type, kind and czef().agsm() are written and the base visit runs. Otherwise only the
 * expression type is written, under a different label.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

/// <summary>
/// OCML expression debug dump visitor.
/// </summary>
internal sealed partial class TreeDumpVisitor : IExpressionVisitor<TreeDumpVisitor.DumpContext, object>
{
    private TreeDumpVisitor()
    {
    }

    /// <summary>
    /// The constructor is private, so this shared instance is the only one. Per-dump state lives in
    /// the DumpContext passed along, not in the visitor.
    /// </summary>
    internal static TreeDumpVisitor Instance = new TreeDumpVisitor();

    /// <summary>
    /// Each call gets its own builder and node set, so separate dumps share no output or tracking.
    /// </summary>
    public System.String ToText(ConversionContext2 node)
    {
        var builder = new System.Text.StringBuilder();
        var context = new TreeDumpVisitor.DumpContext(builder, 0, new System.Collections.Generic
        .HashSet<ConversionContext2>());
        bxyx(node, context);
        return builder.ToString();
    }

    protected override System.Object VisitBlock(BlockNode2 node, TreeDumpVisitor.DumpContext context)
    {
        context.cscx(StringTable2.Lookup(-2076527780), node.RuntimeType());
        // The children header is written only for non-empty blocks, so an empty block prints just
        // its runtime type.
        if (node.eisx().Length != 0)
        {
            context.cscx(StringTable2.Lookup(-2076744260));
            var child = context.csdd();
            foreach (var item in node.eisx())
            {
                child.csdc();
                bxyx(item, child);
            }
            context.csde();
        }
        return null;
    }

    protected override System.Object VisitNode(ConversionContext2 node, TreeDumpVisitor.DumpContext context)
    {
        // Both branches enter a context through csda and leave it through csdb, so the output
        // nesting stays balanced either way.
        if (context.cscx(node))
        {
            var child = context.csda();
            child.cscx(StringTable2.Lookup(-2076527749), node.ExpressionType());
            child.cscx(StringTable2.Lookup(-2076722892), node.NodeKind());
            child.cscx(StringTable2.Lookup(-2076527767), node.czef().agsm());
            base.VisitNode(node, child);
            context.csdb();
        }
        else
        {
            context.csda().cscx(StringTable2.Lookup(-2077024447), node.ExpressionType());
            context.csdb();
        }
        return null;
    }

    protected override System.Object VisitTextNode(ConstantExpression2 node, TreeDumpVisitor.DumpContext context)
    {
        // A null value is written as an empty string.
        context.cscx(StringTable2.Lookup(-2076847359), node.GetValue() ?? System.String.Empty);
        return null;
    }

    /// <summary>
    /// Nodes of this kind add nothing to the dump.
    /// </summary>
    protected override System.Object VisitEmptyNode(ContextNode node, TreeDumpVisitor.DumpContext context)
    {
        return null;
    }

    protected override System.Object VisitListNode(ArrayNode2 node, TreeDumpVisitor.DumpContext context)
    {
        context.cscx(StringTable2.Lookup(-2076527771), node.dart());
        // The item count is always written. The items section follows only when the count is
        // non-zero.
        context.cscx(StringTable2.Lookup(-2076726193), node.daru().Length);
        if (node.daru().Length != 0)
        {
            context.cscx(StringTable2.Lookup(-2076774142));
            var child = context.csdd();
            foreach (var item in node.daru())
            {
                child.csdc();
                bxyx(item, child);
            }
            context.csde();
        }
        return null;
    }

    protected override System.Object VisitMethodNode(DelegateRequest node, TreeDumpVisitor.DumpContext context)
    {
        // Only the method behind the delegate is printed, not its target.
        context.cscx(StringTable2.Lookup(-2076431382), node.cgzy().Method);
        return null;
    }

    internal partial struct DumpContext
    {
        /// <summary>
        /// Gets the hash of expressions currently being visited.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly HashSet<ConversionContext2> visited;

        /// <summary>
        /// Tracks whether this instance is the first step in recursion.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Boolean isFirst;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DumpContext(StringBuilder builder, System.Int32 indent,
        HashSet<ConversionContext2> visited)
        {
            this.builder = builder;
            this.indent = indent;
            this.visited = visited;
            // DumpContext is a struct, so copies share the builder and node set through their
            // references. Each copy keeps its own isFirst and indent, and every new context starts
            // with isFirst set to true.
            isFirst = true;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly System.Int32 indent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly StringBuilder builder;
    }
}
