/// <summary>
/// Defines an inherited text alignment property with initial value auai and a five-entry keyword
/// map in which two names both give auak. ResolveTextAlign may first rewrite the value from the
/// parent's display and alignment. It then resolves null or wrapped values against the direction,
/// swapping auai and auam when the direction is aufu. GetComputedValue replaces a computed aubt
/// with the initial value.
/// </summary>
internal sealed class TextAlignProperty : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    static TextAlignProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        valueMap.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
        valueMap.Set(StringTable.GetString(1522928372), CssValues.CssValueSet.auak);
        valueMap.Set(StringTable.GetString(1522938281), CssValues.CssValueSet.augx);
        valueMap.Set(StringTable.GetString(1522926903), CssValues.CssValueSet.auak);
    }

    public override string GetPropertyName()
    {
        return StringTable.GetString(1522935045);
    }

    public override CssProperty2 GetAlignment()
    {
        return CssProperty2.TextAlign;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetInitialValue()
    {
        return CssValues.CssValueSet.auai;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }

    public override ValueCodeBase ResolveTextAlign(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
    {
        // Applies when the scope flags this index through bmne and the nearest element ancestor
        // has display aufp and text-align auak. A node that sets neither horizontal margin then
        // gets value auai, and both margins are set to auad. If either margin is already set,
        // nothing here changes.
        if (scope.bmne(index))
        {
            StyleNode parent = StyleResolver.FindElementAncestor((IScopedConfig)node);
            if (parent != null)
            {
                StyleScope parentScope = parent.artz(null);
                if (parentScope != null)
                {
                    ValueCodeBase display = parentScope.bmmy(resolver.GetIndexByKey(CssProperty2.Display));
                    if (display != null && ReferenceEquals(display, CssValues.CssValueSet.aufp))
                    {
                        ValueCodeBase parentAlign = parentScope.bmmy(resolver.GetIndexByKey(CssProperty2.TextAlign));
                        if (parentAlign != null && ReferenceEquals(parentAlign, CssValues.CssValueSet.auak))
                        {
                            int marginLeft = resolver.GetIndexByKey(CssProperty2.MarginLeft);
                            int marginRight = resolver.GetIndexByKey(CssProperty2.MarginRight);
                            if (scope.bmmy(marginLeft) == null && scope.bmmy(marginRight) == null)
                            {
                                value = CssValues.CssValueSet.auai;
                                scope.bmmz(marginLeft, CssValues.CssValueSet.auad);
                                scope.bmmz(marginRight, CssValues.CssValueSet.auad);
                            }
                        }
                    }
                }
            }
        }
        // With direction aufu, auai becomes auam and auam becomes auai, while any other value,
        // null included, passes through unchanged. With another direction, a null or wrapped value
        // becomes auai, and a flagged non-null value is kept.
        if (value == null || value is EqualityWrapper || scope.bmne(index))
        {
            int direction = resolver.GetIndexByKey(CssProperty2.Direction);
            if (ReferenceEquals(resolver.ComputeValue(node, name, direction), CssValues.CssValueSet.aufu))
            {
                if (ReferenceEquals(value, CssValues.CssValueSet.auai)) return CssValues.CssValueSet.auam;
                if (ReferenceEquals(value, CssValues.CssValueSet.auam)) return CssValues.CssValueSet.auai;
            }
            else
            {
                if (scope.bmne(index) && value != null) return value;
                return CssValues.CssValueSet.auai;
            }
        }
        return value;
    }

    public override ValueCodeBase GetComputedValue(INodeTree tree, StyleResolver resolver)
    {
        ValueCodeBase value = base.GetComputedValue(tree, resolver);
        // The comparison is by reference, so only the exact aubt object is replaced.
        if (ReferenceEquals(value, CssValues.CssValueSet.aubt)) return GetInitialValue();
        return value;
    }
}
