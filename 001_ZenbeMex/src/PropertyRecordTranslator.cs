/*
 * Adds attribute rules for an element: two fixed ones always and, unless built in reverse mode,
 * one or two more under a single attribute name chosen from the element's source-prefix attribute.
 */
using System;

internal sealed class PropertyRecordTranslator : RuleBase
{
    internal PropertyRecordTranslator(bool reverse)
    {
        mReverse = reverse;
    }

    protected override void BuildAttributes(IStyledNode2 element, RuleSink map)
    {
        map.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Auto));
        map.Add(new NamedAttribute(StringTable2.Lookup(-2076430212), ValueKind3.Inherit));

        // In reverse mode, only the two fixed attributes are added.
        if (mReverse)
            return;

        // A missing attribute yields string.Empty, which goes through the same comparisons as any
        // other value.
        string mapSourcePrefix = ((INode2)element).GetAttributeOrDefault(StringTable2.Lookup(-2076907344), string.Empty);
        string attributeName = StringTable2.Lookup(-2076429561);

        // The exact-case comparisons pick at most one of the first five options.
        if (mapSourcePrefix == StringTable2.Lookup(-2076898735))
            map.Add(new NamedAttribute(attributeName, ValueKind3.Option1));
        else if (mapSourcePrefix == StringTable2.Lookup(-2076887082))
            map.Add(new NamedAttribute(attributeName, ValueKind3.Option2));
        else if (mapSourcePrefix == StringTable2.Lookup(-2076887882))
            map.Add(new NamedAttribute(attributeName, ValueKind3.Option3));
        else if (mapSourcePrefix == StringTable2.Lookup(-2076873754))
            map.Add(new NamedAttribute(attributeName, ValueKind3.Option4));
        else if (mapSourcePrefix == StringTable2.Lookup(-2076887810))
            map.Add(new NamedAttribute(attributeName, ValueKind3.Option5));

        // The lowercase checks run independently of the exact-case ones, so one prefix can add two
        // entries under the same attribute name. At most one lowercase option is added, and the
        // first two lowercase matches return early.
        string lowerPrefix = mapSourcePrefix.ToLowerInvariant();
        if (lowerPrefix == StringTable2.Lookup(-2076433521))
        {
            map.Add(new NamedAttribute(attributeName, ValueKind3.LowerOption1));
            return;
        }

        if (lowerPrefix == StringTable2.Lookup(-2076799154))
        {
            map.Add(new NamedAttribute(attributeName, ValueKind3.LowerOption2));
            return;
        }

        if (lowerPrefix == StringTable2.Lookup(-2076720526))
            map.Add(new NamedAttribute(attributeName, ValueKind3.LowerOption3));
    }

    private readonly bool mReverse;
}
