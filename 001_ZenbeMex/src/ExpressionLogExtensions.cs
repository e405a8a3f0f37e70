/// <summary>
/// Logs an expression tree at verbose level: when verbose tracing is enabled, a visitor walks the
/// tree and counts its nodes, then the count is traced with the element type name and the source's
/// hash code.
/// </summary>
internal static class ExpressionLogExtensions
{
    public static void LogExpression(this TraceWriter writer, BindingSource source, System.Type elementType, System.Linq.Expressions.Expression expression)
    {
        // The tree is only walked when verbose events are enabled.
        if (writer.IsEnabled(System.Diagnostics.Tracing.EventLevel.Verbose, System.Diagnostics.Tracing.EventKeywords.All))
        {
            ExpressionLogExtensions.NodeCounter counter = new ExpressionLogExtensions.NodeCounter();
            counter.Visit(expression);
            writer.TraceExpression(elementType.ToString(), counter.Count, source.GetHashCode());
        }
    }
    private sealed class NodeCounter : System.Linq.Expressions.ExpressionVisitor
    {
        public int Count { get; private set; }
        public NodeCounter()
        {
        }
        public override System.Linq.Expressions.Expression Visit(System.Linq.Expressions.Expression node)
        {
            base.Visit(node);
            // Each Visit call adds one after its children are walked, so a tree for a + b with
            // parameters a and b counts three.
            int current = Count;
            Count = current + 1;
            return node;
        }
    }
}
