/*
 * Merges a pair of smart tag nodes. Both nodes are logged first, and a pair that is not two smart
 * tags is left alone. Equivalent tags are merged by NodeMerger; otherwise a clone is inserted
 * after the first node. Equivalence needs the same element, URI and property count, plus matching
 * name, URI and value for each property at the same position.
 */
using System;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class SmartTagNodeComparer : NodeComparer
{
    internal SmartTagNodeComparer(ComparerOptions options) : base(options)
    {
    }

    protected override void CompareNodes(Node first, Node second)
    {
        DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076786482), (object)first, (object)second));
        if (first.NodeType != NodeType.SmartTag || second.NodeType != NodeType.SmartTag)
        {
            return;
        }
        SmartTag firstTag = (SmartTag)first;
        SmartTag secondTag = (SmartTag)second;
        if (AreEquivalent(firstTag, secondTag))
        {
            NodeMerger.Merge(first, second, GetOptions());
            return;
        }
        FieldContentMerger.InsertAfterClone(first, second, GetOptions());
    }

    private static bool AreEquivalent(SmartTag first, SmartTag second)
    {
        if (first.Element != second.Element)
        {
            return false;
        }
        if (first.Uri != second.Uri)
        {
            return false;
        }
        if (first.Properties.Count != second.Properties.Count)
        {
            return false;
        }
        // Properties are compared by position, so the same properties in a different order are not
        // equivalent.
        for (int i = 0; i < first.Properties.Count; i++)
        {
            CustomXmlProperty customXmlProperty = first.Properties[i];
            CustomXmlProperty customXmlProperty2 = second.Properties[i];
            if (customXmlProperty.Name != customXmlProperty2.Name || customXmlProperty.Uri != customXmlProperty2.Uri 
                || customXmlProperty.Value != customXmlProperty2.Value)
            {
                return false;
            }
        }
        return true;
    }
}
