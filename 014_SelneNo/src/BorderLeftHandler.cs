/*
 * Splits one shorthand value into three node lists (colors, styles and widths) and applies them as
 * three separate properties. It sorts the detached nodes by numeric kind, and it looks up
 * identifiers in the known-word registries of the border-top color, style and width readers. A
 * list that stays empty gets one identifier node built from a decoded string. The three lists are
 * then passed to the base ApplyValue, in order, under decoded property names with the same
 * importance flag.
 */
using System.Collections.Generic;

internal sealed class BorderLeftHandler : PropertyBinderBase
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701825);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.BorderLeft;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        List<Context2> colors, widths, styles;
        string text;
        // The casts expect csho to return these reader types for these properties. Any other type
        // throws InvalidCastException before any node is examined.
        Registry<ValueBase> colorLookup = ((NamedValueReader)context.csho(CssProperty.BorderTopColor)).GetLookup();
        Registry<ValueBase> styleLookup = ((NamedValueReader)context.csho(CssProperty.BorderTopStyle)).GetLookup();
        Registry<ValueBase> widthLookup = ((TypeNameReader)context.csho(CssProperty.BorderTopWidth)).GetKnownTypes();
        colors = new List<Context2>();
        styles = new List<Context2>();
        widths = new List<Context2>();
        foreach (Context2 node in ExpressionNode.Detach(value))
        {
            // Nodes whose kind has no case below are dropped without error.
            switch (node.Kind())
            {
                // Kind 12 goes into all three lists, so one such node is applied as color, style
                // and width alike.
                case 12:
                    colors.Add(node);
                    styles.Add(node);
                    widths.Add(node);
                    break;
                case 35:
                    // The text is lowercased before lookup, so matching ignores case. A word known
                    // to several registries lands in each matching list, and an unknown word lands
                    // in none.
                    text = node.GetText().ToLowerInvariant();
                    if (colorLookup.Get(text) != null)
                    {
                        colors.Add(node);
                    }
                    if (styleLookup.Get(text) != null)
                    {
                        styles.Add(node);
                    }
                    if (widthLookup.Get(text) != null)
                    {
                        widths.Add(node);
                    }
                    break;
                // Kind 27 counts only as a color.
                case 27:
                    colors.Add(node);
                    break;
                // Kinds 13 through 23 count only as widths.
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
        // Filling each empty list means all three sub-properties are always written, even when the
        // input supplied none of them.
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
        ApplyValue(writer, StringDecoder.DecodeString(312701797), (IList<Context2>)colors, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701635), (IList<Context2>)styles, important);
        ApplyValue(writer, StringDecoder.DecodeString(312701601), (IList<Context2>)widths, important);
    }
}
