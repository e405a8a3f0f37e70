/// <summary>
/// Expands a right-border shorthand value into separate color, style and width value lists and
/// emits each one through tib with the same important flag. CollectBorderRules borrows the keyword
/// maps of the top-border color, style and width properties from the resolver. It sorts each
/// chained operand of the value by its GetDepth() code and label, puts a single string operand into
/// any list left empty, then writes the three lists in color, style, width order. GetBorderProperty
/// reports CssProperty2.BorderRight, and the property is not inherited.
/// </summary>
internal sealed class BorderRightShorthand : ParameterWriterBase
{
    public BorderRightShorthand()
    {
    }

    public override string GetPropertyName()
    {
        return StringTable.GetString(1522937633);
    }

    public override CssProperty2 GetBorderProperty()
    {
        return CssProperty2.BorderRight;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        // The casts assume the resolver returns a PropertyBase for the color and style keys and a
        // TokenResolver for the width key; any other type throws InvalidCastException here.
        NamedDictionary<ValueCodeBase> colorKeywords = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BorderTopColor)).GetStyleMap();
        NamedDictionary<ValueCodeBase> styleKeywords = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BorderTopStyle)).GetStyleMap();
        NamedDictionary<ValueCodeBase> widthKeywords = ((TokenResolver)resolver.GetPropertyByKey(CssProperty2.BorderTopWidth)).GetEntries();
        var colorValues = new System.Collections.Generic.List<INodeTree>();
        var styleValues = new System.Collections.Generic.List<INodeTree>();
        var widthValues = new System.Collections.Generic.List<INodeTree>();
        // Each operand is classified on its own, so one operand may feed several lists, and an
        // operand whose depth code matches no case is dropped.
        foreach (var item in OperandBase.DetachChain(value))
        {
            switch (item.GetDepth())
            {
                // Depth 12 is accepted by all three lists.
                case 12:
                    colorValues.Add(item);
                    styleValues.Add(item);
                    widthValues.Add(item);
                    break;
                case 35:
                    {
                        // Labels are lowercased with the invariant culture before lookup, so
                        // matching is against lowercase keys; a label found in both the color and
                        // style maps lands in both lists, and one found in no map is dropped.
                        string keyword = item.GetLabel().ToLowerInvariant();
                        if (colorKeywords.czgv(keyword) != null)
                        {
                            colorValues.Add(item);
                        }

                        if (styleKeywords.czgv(keyword) != null)
                        {
                            styleValues.Add(item);
                        }

                        if (widthKeywords.czgv(keyword) != null)
                        {
                            widthValues.Add(item);
                        }

                        break;
                    }
                // Depth 27 counts only as a color.
                case 27:
                    colorValues.Add(item);
                    break;
                // The eleven codes 13 through 23 count only as widths.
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
                    widthValues.Add(item);
                    break;
            }
        }

        // An empty list gets one string operand built from the same table string for all three
        // parts, so tib always receives at least one value per part.
        if (colorValues.Count == 0)
        {
            colorValues.Add(OperandBase.CreateString(null, StringTable.GetString(1522935026)));
        }

        if (styleValues.Count == 0)
        {
            styleValues.Add(OperandBase.CreateString(null, StringTable.GetString(1522935026)));
        }

        if (widthValues.Count == 0)
        {
            widthValues.Add(OperandBase.CreateString(null, StringTable.GetString(1522935026)));
        }

        // Emission order is color, then style, then width, each passed the caller's important
        // flag.
        tib(writer, StringTable.GetString(1522937809), (System.Collections.Generic.IList<INodeTree>)colorValues, important);
        tib(writer, StringTable.GetString(1522937459), (System.Collections.Generic.IList<INodeTree>)styleValues, important);
        tib(writer, StringTable.GetString(1522937373), (System.Collections.Generic.IList<INodeTree>)widthValues, important);
    }
}
