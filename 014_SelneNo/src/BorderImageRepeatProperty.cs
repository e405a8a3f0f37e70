/// <summary>
/// Represents the border-image-repeat style property.
/// </summary>
internal sealed class BorderImageRepeatProperty : PropertyBase
{
    /// <summary>
    /// Built once in the static constructor and returned as-is by GetKeywords, so every caller
    /// shares this one instance.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> keywords;

    static BorderImageRepeatProperty()
    {
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.Set(StringTable.GetString(1522928320), CssValues.CssValueSet.Stretch);
        keywords.Set(StringTable.GetString(1522927377), CssValues.CssValueSet.Repeat);
        keywords.Set(StringTable.GetString(1522927364), CssValues.CssValueSet.Round);
        keywords.Set(StringTable.GetString(1522927368), CssValues.CssValueSet.Space);
    }

    public override string Name
    {
        get
        {
            return StringTable.GetString(1522947230);
        }
    }

    public override CssProperty2 Property
    {
        get
        {
            return CssProperty2.BorderImageRepeat;
        }
    }

    public override bool IsInherited
    {
        get
        {
            return true;
        }
    }

    public override ValueCodeBase GetInitialValue()
    {
        // The initial value is a one-entry list holding Stretch, the same list shape that Compute
        // produces.
        return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.Stretch });
    }

    public override NamedDictionary<ValueCodeBase> GetKeywords()
    {
        return keywords;
    }

    public override ValueCodeBase Compute(INodeTree node, StyleResolver resolver)
    {
        var values = new ValueList();
        // Walks from the given node down through first children only, adding the base result for
        // each node; a chain of three nodes gives a three-entry list and a null node gives an
        // empty list.
        for (; node != null; node = node.GetFirstChild())
        {
            values.Add(base.Compute(node, resolver));
        }

        return values;
    }
}
