using System;

/// <summary>
/// Represents the text shadow style property.
/// </summary>
internal sealed partial class TextShadowStyle : IListItemBase2
{
    /// <summary>
    /// Gets the property label.
    /// </summary>
    public override string Label()
    {
        // The label is decoded at each call rather than stored.
        return StringDecoder.DecodeString(312703411);
    }

    /// <summary>
    /// Gets the kind of the property.
    /// </summary>
    public override CssProperty Kind()
    {
        return CssProperty.TextShadow;
    }

    /// <summary>
    /// Determines whether this instance is an overlay.
    /// </summary>
    /// <returns>Always <c>false</c>.</returns>
    public override bool IsOverlay()
    {
        return false;
    }

    /// <summary>
    /// Gets the default rules.
    /// </summary>
    public override ValueBase GetDefaultRules()
    {
        // The default is a one-item list holding the same value that the keyword in BuildRules
        // produces.
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.bvjh });
    }

    /// <summary>
    /// Builds the rules from the specified node and its siblings.
    /// </summary>
    /// <param name="node">The first node.</param>
    /// <param name="parseContext">The parse context.</param>
    /// <returns>The list of parsed values.</returns>
    public override ValueBase BuildRules(Context2 node, ParseContext parseContext)
    {
        OptionList compound = new OptionList();

        // Sibling nodes are read by position: nodes 0 and 1 go to the base parser, node 2 goes to
        // the base parser or to the color parser, and node 3 always goes to the color parser.
        var index = 0;
        var subNode = node;
        while (subNode != null)
        {
            switch (index)
            {
                case 0:
                    // A first node with type code 35 must be the decoded keyword. That keyword
                    // yields the default value and ends parsing at once; any other text with that
                    // code throws.
                    if (35 == subNode.__n80708e398471d57e748d29e4())
                    {
                        if (StringDecoder.DecodeString(312695084).Equals(subNode.__n2393e26fae07065b2624cb26(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            compound.Add(ValueCatalog.StandardProperties.bvjh);
                            return compound;
                        }

                        throw csde(node.__n2393e26fae07065b2624cb26());
                    }

                    compound.Add(base.BuildRules(subNode, parseContext));
                    break;

                case 1:
                    compound.Add(base.BuildRules(subNode, parseContext));
                    break;

                case 2:
                    // In third place, a node with type code 35 is parsed as a color.
                    if (35 == subNode.__n80708e398471d57e748d29e4())
                    {
                        compound.Add(parseContext.csho(CssProperty.Color).BuildRules(subNode, parseContext));
                    }
                    else
                    {
                        compound.Add(base.BuildRules(subNode, parseContext));
                    }

                    break;

                case 3:
                    compound.Add(parseContext.csho(CssProperty.Color).BuildRules(subNode, parseContext));
                    break;

                default:
                    // A fifth sibling is rejected.
                    throw ErrorFactory.CreateShortError(subNode.__n80708e398471d57e748d29e4());
            }

            subNode = subNode.__n3e50055970a61cd72dff2346();
            index++;
        }

        return compound;
    }
}
