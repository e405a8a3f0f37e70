/// <summary>
/// Splits the inherited text-decoration shorthand into three longhands. ApplyValue takes the
/// keyword registries of the color, style and line readers from the context and sorts each
/// component of the value into matching lists. It then passes each list to the base ApplyValue
/// under a decoded longhand name.
/// </summary>
internal sealed class TextDecorationSorter : PropertyBinderBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName()
    {
        return StringDecoder.DecodeString(312703387);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty TargetProperty()
    {
        return CssProperty.TextDecoration;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return true;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        System.Collections.Generic.List<Context2> colors;
        string text;
        System.Collections.Generic.List<Context2> styles;
        System.Collections.Generic.List<Context2> lines;
        // All three casts need NamedValueReader readers for these properties; any other reader
        // type throws InvalidCastException.
        Registry<ValueBase> colorLookup = ((NamedValueReader)context.csho(CssProperty.TextDecorationColor)).GetLookup();
        Registry<ValueBase> styleLookup = ((NamedValueReader)context.csho(CssProperty.TextDecorationStyle)).GetLookup();
        Registry<ValueBase> lineLookup = ((NamedValueReader)context.csho(CssProperty.TextDecorationLine)).GetLookup();
        colors = new System.Collections.Generic.List<Context2>();
        styles = new System.Collections.Generic.List<Context2>();
        lines = new System.Collections.Generic.List<Context2>();
        foreach (Context2 item in ExpressionNode.Detach(value))
        {
            switch (item.Kind())
            {
                // Kind 12 is added to all three lists, so it reaches every longhand.
                case 12:
                {
                    colors.Add(item);
                    styles.Add(item);
                    lines.Add(item);
                    break;
                }
                case 35:
                {
                    // The word is lowercased, then tried against the color, style and line
                    // registries in that order; the first hit wins, so a word in several
                    // registries lands only in the earliest, and a word in none throws via csde.
                    text = item.GetText().ToLowerInvariant();
                    if (colorLookup.ceqg(text) != null)
                    {
                        colors.Add(item);
                    }
                    else if (styleLookup.ceqg(text) != null)
                    {
                        styles.Add(item);
                    }
                    else if (lineLookup.ceqg(text) != null)
                    {
                        lines.Add(item);
                    }
                    else
                    {
                        throw csde(text);
                    }

                    break;
                }
                case 27:
                {
                    // Kind 27 feeds only the color list; components of other kinds join no list.
                    colors.Add(item);
                    break;
                }
            }
        }

        // Each list is passed even when it is empty.
        ApplyValue(writer, StringDecoder.DecodeString(312675874), colors, important);
        ApplyValue(writer, StringDecoder.DecodeString(312676845), styles, important);
        ApplyValue(writer, StringDecoder.DecodeString(312676806), lines, important);
    }
}
