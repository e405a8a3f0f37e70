/*
 * Walks a range of document nodes and rewrites their formatting in place. Run, special-character
 * and shape nodes have their run properties replaced, and structured document tags their content
 * properties, each by the result of ApplyOverrides, which receives the current properties and the
 * node. Other node types are passed over untouched.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal partial class InlineNodeVisitor : IContentSink
{
    /// <summary>
    /// Uses the font properties of the given inline and a fixed pair of override keys.
    /// </summary>
    internal InlineNodeVisitor(ZenbeMex.Inline inline) : this(inline.GetFontProperties(), new[] { 265, 130 })
    {
    }

    protected InlineNodeVisitor(FontProperties field, int[] tokensOverrideSize)
    {
        fontProperties = field;
        overrideKeys = tokensOverrideSize;
    }

    void IContentSink.ProcessRange(NodeRange run)
    {
        VisitNodes(run);
    }

    protected virtual void VisitNodes(NodeRange run)
    {
        foreach (Node node in run)
        {
            switch (node.NodeType)
            {
                case ZenbeMex.NodeType.Run:
                case ZenbeMex.NodeType.SpecialChar:
                case ZenbeMex.NodeType.Shape:
                {
                    var runBase = (IParagraphSource) node;
                    runBase.SetRunProperties(ApplyOverrides(runBase.GetRunProperties(), node));
                    break;
                }
                case ZenbeMex.NodeType.StructuredDocumentTag:
                {
                    StructuredDocumentTag sdt = (StructuredDocumentTag) node;
                    sdt.SetContentProperties(ApplyOverrides(sdt.GetContentProperties(), node));
                    break;
                }
            }
        }
    }

    private readonly FontProperties fontProperties;
    private readonly int[] overrideKeys;
}
