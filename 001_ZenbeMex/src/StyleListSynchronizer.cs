/// <summary>
/// Synchronize first gathers the keys of all linked target items before any Update call on target.
/// For each such key it calls target.Update(key), and if source holds an unlinked item under that
/// key, it updates target with that item and with the key and source. Finally it copies over each
/// source item whose key ParserRegistry reports active and that target lacks.
/// </summary>
internal sealed class StyleListSynchronizer
{
    public StyleListSynchronizer()
    {
    }

    internal static void Synchronize(RuleSink target, PropertyBag5 source)
    {
        System.Collections.Generic.List<string> linkedKeys = new System.Collections.Generic.List<string>();

        foreach (PropertyItem2 item in target)
        {
            if (item.GetSettings().IsLinked())
            {
                linkedKeys.Add(item.GetKey());
            }
        }

        foreach (string headerFooterType in linkedKeys)
        {
            target.Update(headerFooterType);

            PropertyItem2 headerFooterCurrent = source[headerFooterType];
            if (headerFooterCurrent != null && !headerFooterCurrent.GetSettings().IsLinked())
            {
                target.Update(headerFooterCurrent);
                target.Update(headerFooterType, source);
            }
        }

        foreach (PropertyItem2 headerFooter in source)
        {
            if (ParserRegistry.Get(headerFooter.GetKey()).IsActive() && target[headerFooter.GetKey()] == null)
            {
                target.Update(headerFooter);
                target.Update(headerFooter.GetKey(), source);
            }
        }
    }
}
