/// <summary>
/// Writes outline rules by sorting the nodes detached from a root into three groups by depth and
/// label, then writing each group. Depth 12 nodes go to all three groups, depth 27 only to the
/// first, depths 13 to 23 only to the third. Depth 35 nodes are placed by matching their lowercased
/// label against a fixed string and against the keys of the outline color, style and width property
/// entries. Nodes of any other depth are dropped.
/// </summary>
internal sealed class OutlineRenderer : ParameterWriterBase
{ 
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    { 
        return StringTable.GetString(1522936597); 
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    { 
        return CssProperty2.Outline; 
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    { 
        return false; 
    }
    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree root, bool inherited)
    {
        // Entry tables of the three outline subproperties; their keys are what each depth 35 label
        // is looked up in below.
        NamedDictionary<ValueCodeBase> colorEntries = ((PropertyBase)(object)resolver.GetPropertyByKey(CssProperty2.OutlineColor)).GetEntries();
        NamedDictionary<ValueCodeBase> styleEntries = ((PropertyBase)(object)resolver.GetPropertyByKey(CssProperty2.OutlineStyle)).GetEntries();
        NamedDictionary<ValueCodeBase> widthEntries = ((TokenResolver)(object)resolver.GetPropertyByKey(CssProperty2.OutlineWidth)).GetEntries();
        System.Collections.Generic.List<INodeTree> specialNodes = new System.Collections.Generic.List<INodeTree>();
        System.Collections.Generic.List<INodeTree> outlineNodes = new System.Collections.Generic.List<INodeTree>();
        System.Collections.Generic.List<INodeTree> fillNodes = new System.Collections.Generic.List<INodeTree>();
        foreach (INodeTree node in OperandBase.DetachChain(root))
        {
            switch (node.GetDepth())
            {
                case 12:
                    specialNodes.Add(node);
                    outlineNodes.Add(node);
                    fillNodes.Add(node);
                    break;
                case 35:
                    // Lowercased with the invariant culture before every comparison that follows.
                    string label = node.GetLabel().ToLowerInvariant();
                    // A label equal to this string, or found among the color keys, goes to the
                    // first group; a label matching both is added twice.
                    if (StringTable.GetString(1522934985) == label)
                    {
                        specialNodes.Add(node);
                    }
                    // These checks are not exclusive. A label that is a key in both the style and
                    // width entries is added to both outlineNodes and fillNodes.
                    if (colorEntries.Get(label) != null)
                    {
                        specialNodes.Add(node);
                    }
                    if (styleEntries.Get(label) != null)
                    {
                        outlineNodes.Add(node);
                    }
                    if (widthEntries.Get(label) != null)
                    {
                        fillNodes.Add(node);
                    }
                    break;
                case 27:
                    specialNodes.Add(node);
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    fillNodes.Add(node);
                    break; 
            }
        }
        // Groups are written in this fixed order, and each call gets the same inherited flag.
        WriteRuleGroup(writer, StringTable.GetString(1522936603), specialNodes, inherited);
        WriteRuleGroup(writer, StringTable.GetString(1522936823), outlineNodes, inherited);
        WriteRuleGroup(writer, StringTable.GetString(1522936803), fillNodes, inherited);
    }
}
