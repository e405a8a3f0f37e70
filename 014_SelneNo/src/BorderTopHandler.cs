/*
 * Expands a border-top shorthand into its three longhands. CollectBorderRules first reads the
 * keyword tables of the top color, style and width properties. It then sorts each value node from
 * the shorthand into one or more of three lists by its depth code and label. Any list left empty
 * gets an "inherit" string node, and each list is passed to tib under its longhand name.
 */
using System;
using System.Collections.Generic;

internal sealed class BorderTopHandler : ParameterWriterBase
{
    public BorderTopHandler()
        : base()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override String GetName()
    {
        // GetName returns "border-top", matching the top longhands this handler sets.
        return "border-top";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderTop;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Boolean IsInherited()
    {
        return false;
    }

    public override void CollectBorderRules(StyleResolver style, IWriter state, INodeTree cur_node, Boolean apply_allowed)
    {
        // These keyword dictionaries decide which longhand an identifier belongs to; an identifier
        // listed in several of them goes into each matching list.
        PropertyBase _style = (PropertyBase)style.GetPropertyByKey(CssProperty2.BorderTopColor);
        NamedDictionary<ValueCodeBase> color = _style.qli();

        PropertyBase _style1 = (PropertyBase)style.GetPropertyByKey(CssProperty2.BorderTopStyle);
        NamedDictionary<ValueCodeBase> style1 = _style1.qli();

        TokenResolver _style2 = (TokenResolver)style.GetPropertyByKey(CssProperty2.BorderTopWidth);
        NamedDictionary<ValueCodeBase> width = _style2.GetEntries();

        List<INodeTree> color_v = new List<INodeTree>();
        List<INodeTree> style_v = new List<INodeTree>();
        List<INodeTree> width_v = new List<INodeTree>();

        // Each node detached from the shorthand chain is classified once; a node whose depth code
        // isn't listed in the switch is dropped.
        var props = OperandBase.DetachChain(cur_node);
        foreach (INodeTree prop in props)
        {
            switch (prop.GetDepth())
            {
                // Depth 12 nodes go to all three longhands.
                case 12:
                    {
                        color_v.Add(prop);
                        style_v.Add(prop);
                        width_v.Add(prop);
                    }
                    break;

                // Depth 35 nodes are matched by their lower-cased label against the three keyword
                // tables; a label found in none of them is dropped.
                case 35:
                    {
                        String tempStr = prop.GetLabel().ToLowerInvariant();
                        if (color.Get(tempStr) != null)
                        {
                            color_v.Add(prop);
                        }
                        if (style1.Get(tempStr) != null)
                        {
                            style_v.Add(prop);
                        }
                        if (width.Get(tempStr) != null)
                        {
                            width_v.Add(prop);
                        }
                    }
                    break;

                // Depth 27 nodes count only as a color.
                case 27:
                    color_v.Add(prop);
                    break;

                // Depth codes 13 through 23 count only as a width.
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
                    {
                        width_v.Add(prop);
                    }
                    break;
            }
        }

        // A longhand that got no value from the shorthand is given "inherit", so each of the three
        // tib calls below receives at least one value.
        if (color_v.Count == 0)
        {
            color_v.Add(OperandBase.CreateString(null, "inherit"));
        }

        if (style_v.Count == 0)
        {
            style_v.Add(OperandBase.CreateString(null, "inherit"));
        }

        if (width_v.Count == 0)
        {
            width_v.Add(OperandBase.CreateString(null, "inherit"));
        }

        // The longhands are written in the order color, style, width, each with the same state and
        // apply flag.
        this.tib(state, "border-top-color", color_v, apply_allowed);
        this.tib(state, "border-top-style", style_v, apply_allowed);
        this.tib(state, "border-top-width", width_v, apply_allowed);
    }
}
