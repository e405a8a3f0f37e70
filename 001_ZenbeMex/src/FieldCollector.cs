/*
 * Visits fields and records each one in a map keyed by one of its nodes. The node type given at
 * construction picks the start, separator or end node, and the default constructor picks the start
 * node. GetFieldMap hands out the same dictionary the visitor fills, so entries added later are
 * visible through it.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldCollector : DocumentVisitor2
{
    internal FieldCollector() : this(NodeType.FieldStart)
    {
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<Node, Field> fields = new Dictionary<Node, Field>();

    internal FieldCollector(NodeType nodeType)
    {
        this.nodeType = nodeType;
    }

    internal IDictionary<Node, Field> GetFieldMap()
    {
        return this.fields;
    }

    protected override void Collect()
    {
        switch (this.nodeType)
        {
            case NodeType.FieldStart:
                // Uses indexer assignment, so a later field with the same key node replaces the
                // earlier entry instead of throwing.
                this.fields[this.GetCurrentField().Start] = this.GetCurrentField();
                return;
            case NodeType.FieldSeparator:
                // Fields without a separator are left out of the map when collecting by separator.
                if (this.GetCurrentField().Separator != null)
                {
                    this.fields[this.GetCurrentField().Separator] = this.GetCurrentField();
                    return;
                }
                break;
            case NodeType.FieldEnd:
                this.fields[this.GetCurrentField().End] = this.GetCurrentField();
                return;
            default:
                // Any node type other than the three field markers throws.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly NodeType nodeType;
}
