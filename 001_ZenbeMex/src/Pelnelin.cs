/// <summary>
/// Carries shared layout state for one render context: the current section format and page size,
/// two id counters, and dictionaries that map document nodes to their layouts and writers.
/// AndCriterion, in the same file, joins a Predicate2 with a following Criterion. Both parts must
/// match, their combiners are combined and their texts are concatenated, while satisfiability and
/// kind come only from the right part.
/// </summary>
internal sealed class LayoutState
{
    private readonly RenderContext6 renderContext;
    private readonly System.Collections.Generic.Dictionary<ZenbeMex.Node, NodeLayout> nodeLayouts;
    private readonly System.Collections.Generic.Dictionary<ZenbeMex.Node, NodeWriter> nodeStyles;

    private LayoutContext sectionFormat;

    private System.Drawing.SizeF pageSize;

    /// <summary>
    /// Both counters start at 1 and post-increment, so the first NextId or NextNodeId call returns
    /// 1; the two sequences are independent.
    /// </summary>
    private int nextId = 1;

    private int nextNodeId = 1;

    public LayoutState(RenderContext6 context)
    {
        renderContext = context;
        nodeLayouts = new System.Collections.Generic.Dictionary<ZenbeMex.Node, NodeLayout>();
        nodeStyles = new System.Collections.Generic.Dictionary<ZenbeMex.Node, NodeWriter>();
    }

    public LayoutContext GetSectionFormat()
    {
        return sectionFormat;
    }

    public void SetSectionFormat(LayoutContext format)
    {
        sectionFormat = format;
    }

    public System.Drawing.SizeF GetPageSize()
    {
        return pageSize;
    }

    public void SetPageSize(System.Drawing.SizeF size)
    {
        pageSize = size;
    }

    public int NextId()
    {
        return nextId++;
    }

    public int NextNodeId()
    {
        return nextNodeId++;
    }

    /// <summary>
    /// Wrappers with no document node are skipped, and the first layout registered for a node is
    /// kept; later ones are ignored rather than replacing it.
    /// </summary>
    public void RegisterLayout(INode node, NodeLayout layout)
    {
        ZenbeMex.Node documentNode = node.GetNode();
        if (documentNode == null)
        {
            return;
        }
        if (!GetNodeLayouts().ContainsKey(documentNode))
        {
            GetNodeLayouts().Add(documentNode, layout);
        }
    }

    public RenderContext6 GetRenderContext()
    {
        return renderContext;
    }

    /// <summary>
    /// Returns the live dictionary, so additions made by callers are seen by RegisterLayout.
    /// </summary>
    public System.Collections.Generic.Dictionary<ZenbeMex.Node, NodeLayout> GetNodeLayouts()
    {
        return nodeLayouts;
    }

    public System.Collections.Generic.Dictionary<ZenbeMex.Node, NodeWriter> GetNodeStyles()
    {
        return nodeStyles;
    }
}


internal sealed class AndCriterion : Criterion
{
    private readonly Predicate2 left;
    private readonly Criterion right;

    internal AndCriterion(Predicate2 left, Criterion right)
    {
        this.left = left;
        this.right = right;
    }

    internal override bool Matches(AttributeSource source, LinkContext context)
    {
        // Short-circuits: right is not consulted when left fails.
        return left.Matches(source, context) && right.Matches(source, context);
    }

    internal override CriterionOperator Combiner()
    {
        return left.Combiner().Combine(right.Combiner());
    }

    internal override string Describe()
    {
        return left.Describe() + right.Describe();
    }

    internal override bool IsSatisfiable()
    {
        return right.IsSatisfiable();
    }

    internal override CriterionKind GetKind()
    {
        return right.GetKind();
    }

    internal Predicate2 GetLeft()
    {
        return left;
    }

    internal Criterion GetRight()
    {
        return right;
    }

    protected override string Render()
    {
        return left.ToText() + StringTable.GetString(1247130987) + right.ToText();
    }
}
