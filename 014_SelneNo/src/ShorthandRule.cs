/*
 * Splits a shorthand value into its nodes and sorts them into color, style and width candidate
 * lists, then writes each list as its own longhand through the inherited ApplyValue overload.
 * Identifiers are matched against lookup registries taken from the BorderTop color, style and
 * width readers, and a list left empty gets a single default identifier.
 */
using System.Collections.Generic;

internal sealed class ShorthandRule : PropertyBinderBase
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701941);
    }

    public override CssProperty GetPropertyKey()
    {
        return CssProperty.BorderBottom;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        // These casts throw InvalidCastException if csho returns a reader of another type for
        // these properties.
        Registry<ValueBase> colorLookup = ((NamedValueReader)context.csho(CssProperty.BorderTopColor)).GetLookup();
        Registry<ValueBase> styleLookup = ((NamedValueReader)context.csho(CssProperty.BorderTopStyle)).GetLookup();
        Registry<ValueBase> widthLookup = ((TypeNameReader)context.csho(CssProperty.BorderTopWidth)).GetKnownTypes();
        List<Context2> colors = new List<Context2>();
        List<Context2> styles = new List<Context2>();
        List<Context2> widths = new List<Context2>();

        foreach (Context2 node in ExpressionNode.Detach(value))
        {
            // Kind 12 goes to all three lists, 27 only to colors and 13 through 23 only to widths;
            // any other kind is dropped.
            switch ((int)node.Kind())
            {
                case 12:
                    colors.Add(node);
                    styles.Add(node);
                    widths.Add(node);
                    break;
                case 35:
                    // Identifiers are lowercased before lookup and join every list whose registry
                    // ceqg returns non-null, so one word can land in several lists.
                    string text = node.GetText().ToLowerInvariant();
                    if (colorLookup.ceqg(text) != null)
                    {
                        colors.Add(node);
                    }

                    if (styleLookup.ceqg(text) != null)
                    {
                        styles.Add(node);
                    }

                    if (widthLookup.ceqg(text) != null)
                    {
                        widths.Add(node);
                    }

                    break;
                case 27:
                    colors.Add(node);
                    break;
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
                    widths.Add(node);
                    break;
            }
        }

        // Each empty list is filled with one identifier node built from the same decoded string,
        // so all three longhands are always written.
        if (colors.Count == 0)
        {
            colors.Add(ExpressionNode.CreateIdentifier(null, StringDecoder.DecodeString(312703125)));
        }

        if (styles.Count == 0)
        {
            styles.Add(ExpressionNode.CreateIdentifier(null, StringDecoder.DecodeString(312703125)));
        }

        if (widths.Count == 0)
        {
            widths.Add(ExpressionNode.CreateIdentifier(null, StringDecoder.DecodeString(312703125)));
        }

        ApplyValue(writer, StringDecoder.DecodeString(312701791), colors, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701757), styles, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701595), widths, important);
    }
}
