/*
 * Expands a border-top shorthand value into its three longhands. Each token of the value is sorted
 * into color, style and width candidate lists, by its token kind and by lookup in the keyword
 * registries of the longhand readers. Empty lists get defaults, and each list is then written
 * through the base ApplyValue overload. A token can land in more than one list.
 */
using System;
using System.Collections.Generic;

internal sealed class BorderTopStyler : PropertyBinderBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return "BorderTop";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.BorderTop;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        // The keyword registries come from the readers registered for each longhand, so the words
        // recognised here follow those readers. The casts assume the registered readers are of
        // these types.
        Registry<ValueBase> colorValues = ((NamedValueReader)(object)context.csho(CssProperty.BorderTopColor)).GetLookup();
        Registry<ValueBase> styleValues = ((NamedValueReader)(object)context.csho(CssProperty.BorderTopStyle)).GetLookup();
        Registry<ValueBase> widthValues = ((TypeNameReader)(object)context.csho(CssProperty.BorderTopWidth)).GetKnownTypes();
        List<Context2> colors = new List<Context2>();
        List<Context2> styles = new List<Context2>();
        List<Context2> widths = new List<Context2>();
        // Detach yields the separate tokens of the value in order.
        foreach (Context2 current in ExpressionNode.Detach(value))
        {
            switch (current.Kind())
            {
                // Tokens of kind 12 are added to all three lists, so every longhand receives them.
                case 12:
                    colors.Add(current);
                    styles.Add(current);
                    widths.Add(current);
                    break;
                // Identifier tokens are lowercased and tested against all three registries, and a
                // token is added to each list whose lookup returns non-null. A word found in
                // several registries goes into several lists; a word found in none is dropped.
                case 35:
                {
                    string text = current.GetText().ToLowerInvariant();
                    if (colorValues.ceqg(text) != null)
                    {
                        colors.Add(current);
                    }

                    if (styleValues.ceqg(text) != null)
                    {
                        styles.Add(current);
                    }

                    if (widthValues.ceqg(text) != null)
                    {
                        widths.Add(current);
                    }

                    break;
                }
                // Kind 27 counts only as a color.
                case 27:
                    colors.Add(current);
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
                    widths.Add(current);
                    break;
            }
        }

        // Each empty list gets the initial value of its longhand as its default value.
        if (colors.Count == 0)
        {
            colors.Add(ExpressionNode.CreateIdentifier(null, "currentColor"));
        }

        if (styles.Count == 0)
        {
            styles.Add(ExpressionNode.CreateIdentifier(null, "none"));
        }

        if (widths.Count == 0)
        {
            widths.Add(ExpressionNode.CreateIdentifier(null, "medium"));
        }

        // Each list is passed whole, so several tokens for one longhand are forwarded together
        // with the same important flag. For example, a value holding only a style keyword yields
        // currentColor for color and medium for width.
        ApplyValue(writer, "borderTopColor", colors, important);
        ApplyValue(writer, "borderTopStyle", styles, important);
        ApplyValue(writer, "borderTopWidth", widths, important);
    }
}
