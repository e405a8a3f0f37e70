/// <summary>
/// Emits style entries for a node into the sink in a fixed order: a run of defaults first, then
/// entries picked from the node's own attribute values, and last the shared step in RuleBase.cbqf.
/// Every entry is a NamedAttribute whose name comes from StringTable2 and is passed to
/// trailer.afsm. Several later entries reuse names already given among the defaults, so how repeats
/// resolve is up to the sink.
/// </summary>
internal sealed class AttributeBuilder2 : RuleBase
{
    public AttributeBuilder2()
    {
    }

    /// <summary>
    /// Works only by appending to trailer and never reads it back, so the sequence of afsm calls is
    /// the whole result.
    /// </summary>
    protected override void BuildAttributes(IStyledNode2 root, RuleSink trailer)
    {
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076904382), ValueKind3.cjjj));

        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438592), ValueKind3.cjdc));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438940), ValueKind3.cjdc));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.cjdc));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442117), ValueKind3.cjdc));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.cjht));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.cjht));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.cjht));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.cjht));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441900), ValueKind3.cjdf));
        trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441935), ValueKind3.cjdf));

        // A missing attribute falls back to an empty string. Lowering it lets any casing of the
        // value match a lowercase table entry. When no branch matches, the two defaults added just
        // above stand alone.
        string method = ((INode2)root).GetAttributeOrDefault(StringTable2.Lookup(-2076325607), string.Empty).ToLowerInvariant();
        if (method == StringTable2.Lookup(-2076873741))
        {
            // Each branch re-adds the same two names as the last two defaults. This branch keeps
            // cjdf for both and adds them in the opposite order, while the other two branches set
            // one of them to cjcz.
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441935), ValueKind3.cjdf));
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441900), ValueKind3.cjdf));
        }
        else if (method == StringTable2.Lookup(-2076939395))
        {
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441935), ValueKind3.cjcz));
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441900), ValueKind3.cjdf));
        }
        else if (method == StringTable2.Lookup(-2076799633))
        {
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441935), ValueKind3.cjdf));
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076441900), ValueKind3.cjcz));
        }

        // Either of the two attributes is enough to enter this block, and the four cjhp entries
        // are added whichever one is present.
        if (((INode2)root).GetAttribute(StringTable2.Lookup(-2076904382)) != null ||
            ((INode2)root).GetAttribute(StringTable2.Lookup(-2076431822)) != null)
        {
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.cjhp));
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.cjhp));
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.cjhp));
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.cjhp));

            // The first attribute's value, parsed by cjkl, wins for the five names below, and the
            // second attribute only matters when that parse gives null. If the first exists but
            // parses to null and the second is absent, only the four cjhp entries are added.
            var n = ValueKind3.cjkl(((INode2)root).GetAttribute(StringTable2.Lookup(-2076904382)));
            if (n != null)
            {
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438551), n));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438909), n));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442285), n));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442141), n));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076939467), n));
            }
            else if (((INode2)root).GetAttribute(StringTable2.Lookup(-2076431822)) != null)
            {
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438551), ValueKind3.cjjj));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076438909), ValueKind3.cjjj));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442285), ValueKind3.cjjj));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442141), ValueKind3.cjjj));
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076939467), ValueKind3.cjjj));
            }
        }

        string filter = ((INode2)root).GetAttribute(StringTable2.Lookup(-2076726193));
        if (filter == null)
        {
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076904322), ValueKind3.cjcz));
        }
        else
        {
            // The result of arkh drives two entries. At 1 or less an extra cjcz entry is added,
            // and the length entry becomes keyLength - 2 points only above 2. For example, 5 gives
            // 3 points while 2 gives cjcz.
            int keyLength = CharMap.arkh(filter);
            if (keyLength <= 1)
            {
                trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.cjcz));
            }
            ValueKind3 lType;
            if (keyLength > 2)
                lType = new CssNumber(keyLength - 2, LengthUnit.Point);
            else
                lType = ValueKind3.cjcz;
            trailer.afsm(new NamedAttribute(StringTable2.Lookup(-2076904322), lType));
        }

        // The base-class step runs last, after every entry added here.
        RuleBase.cbqf(root, trailer);
    }
}
