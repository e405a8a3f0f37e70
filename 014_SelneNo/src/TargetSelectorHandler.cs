/*
 * Describes the CSS target property. In CollectBorderRules, it splits the property's value nodes
 * among the target-name, target-new and target-position properties. A node at depth 35 goes to
 * every property whose keyword map knows its lowercased label. A node at depth 36 goes to
 * target-name alone. The three lists are then handed to tib in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class TargetSelectorHandler : ParameterWriterBase
{        
    public TargetSelectorHandler()
    {
    }

    [SpecialName]
    public override string DisplayName()
    {
        return "target";
    }

    [SpecialName]
    public override CssProperty2 PropertyId()
    {
        return CssProperty2.Target;
    }

    [SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree nodes, bool flag)
    {
        // The three related properties are fetched from the resolver only for their keyword maps,
        // which decide where each label belongs.
        PropertyBase targetNameProperty = (PropertyBase)resolver.GetPropertyByKey(CssProperty2.TargetName);
        NamedDictionary<ValueCodeBase> targetNames = targetNameProperty.GetStyleMap();
        PropertyBase targetNewProperty = (PropertyBase)resolver.GetPropertyByKey(CssProperty2.TargetNew);
        NamedDictionary<ValueCodeBase> targetNews = targetNewProperty.GetStyleMap();
        PropertyBase targetPositionProperty = (PropertyBase)resolver.GetPropertyByKey(CssProperty2.TargetPosition);
        NamedDictionary<ValueCodeBase> targetPositions = targetPositionProperty.GetStyleMap();
        List<INodeTree> nameNodes = new List<INodeTree>();
        List<INodeTree> newNodes = new List<INodeTree>();
        List<INodeTree> positionNodes = new List<INodeTree>();

        // Nodes at any depth other than 35 or 36 are dropped and appear in no list.
        foreach (INodeTree node in OperandBase.DetachChain(nodes))
        {
            switch (node.GetDepth())
            {
                case 35:
                    {
                        // The label is lowercased with the invariant culture before lookup, so
                        // "ABC" and "abc" find the same entry in every culture.
                        string label = node.GetLabel().ToLowerInvariant();
                        // The three checks are independent. A label found in several maps is added
                        // to each matching list, and a label found in none is dropped.
                        if (targetNames.czgv(label) != null)
                        {
                            nameNodes.Add(node);
                        }

                        if (targetNews.czgv(label) != null)
                        {
                            newNodes.Add(node);
                        }

                        if (targetPositions.czgv(label) != null)
                        {
                            positionNodes.Add(node);
                        }

                        break;
                    }
                case 36:
                    nameNodes.Add(node);
                    break;
            }
        }

        // Each list is passed even when empty, always in the order name, new, position.
        tib(writer, "target-name", nameNodes, flag);
        tib(writer, "target-new", newNodes, flag);
        tib(writer, "target-position", positionNodes, flag);
    }
}
