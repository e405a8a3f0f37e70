/*
 * Compares two nodes only when both are smart tags; any other pair is traced and ignored. Tags
 * whose element, URI and custom XML properties all match go on to have their children compared.
 * Otherwise the second tag is inserted after the first through DocumentNodeCopier.
 */
using ZenbeMex;
using ZenbeMex.Markup;

#pragma warning disable 1591

/// <summary>
/// Compares smart tags and their custom XML properties.
/// </summary>
internal sealed class SmartTagComparer : FieldComparerBase
{
    internal SmartTagComparer(ComparisonOptions options) : base(options)
    {
    }

    protected override void CompareNodes(Node first, Node second)
    {
        DebugTrace.TraceLine(string.Format(StringTable.GetString(1247274680), first, second));
        if (first.NodeType != NodeType.SmartTag || second.NodeType != NodeType.SmartTag)
            return;

        SmartTag firstTag = (SmartTag)first;
        SmartTag secondTag = (SmartTag)second;
        if (AreSmartTagsEqual(firstTag, secondTag))
        {
            NodeComparer.CompareChildren(firstTag, secondTag, GetOptions());
            return;
        }
        DocumentNodeCopier.InsertAfter(firstTag, secondTag, GetOptions());
    }

    /// <summary>
    /// Properties are matched by position, so the same properties in another order count as
    /// different; checking the counts first keeps the indexed loop within both lists.
    /// </summary>
    private static bool AreSmartTagsEqual(SmartTag first, SmartTag second)
    {
        if (first.Element != second.Element)
            return false;
        if (first.Uri != second.Uri)
            return false;
        if (first.Properties.Count != second.Properties.Count)
            return false;

        for (int i = 0; i < first.Properties.Count; i++)
        {
            CustomXmlProperty firstProperty = first.Properties[i];
            CustomXmlProperty secondProperty = second.Properties[i];
            if (firstProperty.Name != secondProperty.Name || firstProperty.Uri != secondProperty.Uri || firstProperty.Value != secondProperty.Value)
                return false;
        }
        return true;
    }
}

#pragma warning restore 1591
