/*
 * Expands the font-variant shorthand into six longhands. ApplyValue fetches the keyword tables of
 * the six font-variant-* readers from the parse context and sorts each detached expression item
 * into one list per longhand. It then writes each list through the inherited ApplyValue overload
 * under a short suffix name. Kind 12 items go to every list, "normal" and "inherit" both become a
 * fresh "normal" identifier in every list, and any other identifier goes only to the first
 * longhand whose table knows it. Unknown identifiers and any other item kind throw.
 */
using System;

internal sealed class FontVariantProperty2 : PropertyBinderBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return "font-variant";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.FontVariant;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override void ApplyValue(ParseContext parseContext, IPropertyWriter writer, Context2 value, bool important)
    {
        // Each cast assumes csho returns a NamedValueReader for that kind; any other reader type
        // makes the cast throw InvalidCastException.
        var switches = ((NamedValueReader)parseContext.csho(CssProperty.FontVariantAlternates)).GetLookup();
        var caps = ((NamedValueReader)parseContext.csho(CssProperty.FontVariantCaps)).GetLookup();
        var eastAsian = ((NamedValueReader)parseContext.csho(CssProperty.FontVariantEastAsian)).GetLookup();
        var ligatures = ((NamedValueReader)parseContext.csho(CssProperty.FontVariantLigatures)).GetLookup();
        var numeric = ((NamedValueReader)parseContext.csho(CssProperty.FontVariantNumeric)).GetLookup();
        var position = ((NamedValueReader)parseContext.csho(CssProperty.FontVariantPosition)).GetLookup();

        // Each list collects the items to write for one longhand; a list that stays empty is still
        // passed to ApplyValue at the end.
        var normalsForAlternates = new System.Collections.Generic.List<Context2>();
        var normalsForCaps = new System.Collections.Generic.List<Context2>();
        var normalsForEastAsian = new System.Collections.Generic.List<Context2>();
        var normalsForLigatures = new System.Collections.Generic.List<Context2>();
        var normalsForNumeric = new System.Collections.Generic.List<Context2>();
        var normalsForPosition = new System.Collections.Generic.List<Context2>();

        foreach (var item in ExpressionNode.Detach(value))
        {
            switch (item.Kind())
            {
                // Kind 12 items are not checked against any table and are copied into all six
                // lists.
                case 12:
                    normalsForAlternates.Add(item);
                    normalsForCaps.Add(item);
                    normalsForEastAsian.Add(item);
                    normalsForLigatures.Add(item);
                    normalsForNumeric.Add(item);
                    normalsForPosition.Add(item);
                    break;
                case 35:
                    {
                        string prop = item.GetText().ToLowerInvariant();

                        // The text is lowercased first, so "INHERIT" also matches; inherit is not
                        // passed through but rewritten as normal for every longhand.
                        if (prop == "normal" || prop == "inherit")
                        {
                            var normal = ExpressionNode.CreateIdentifier(null, "normal");

                            normalsForAlternates.Add(normal);
                            normalsForCaps.Add(normal);
                            normalsForEastAsian.Add(normal);
                            normalsForLigatures.Add(normal);
                            normalsForNumeric.Add(normal);
                            normalsForPosition.Add(normal);
                        }
                        else if (switches.ceqg(prop) != null)
                        {
                            normalsForAlternates.Add(item);
                        }
                        else if (caps.ceqg(prop) != null)
                        {
                            normalsForCaps.Add(item);
                        }
                        else if (eastAsian.ceqg(prop) != null)
                        {
                            normalsForEastAsian.Add(item);
                        }
                        else if (ligatures.ceqg(prop) != null)
                        {
                            normalsForLigatures.Add(item);
                        }
                        else if (numeric.ceqg(prop) != null)
                        {
                            normalsForNumeric.Add(item);
                        }
                        else if (position.ceqg(prop) != null)
                        {
                            normalsForPosition.Add(item);
                        }
                        else
                        {
                            // Both helpers return exception objects that are thrown here, so one
                            // bad item aborts the whole shorthand before any longhand is written.
                            throw CreateFontFromString(prop);
                        }

                        break;
                    }
                default:
                    throw CreateFontByCode(item.Kind());
            }
        }

        // The writes run only after all items are sorted, always in this fixed order and with the
        // same important flag.
        ApplyValue(writer, "alternate", normalsForAlternates, important);
        ApplyValue(writer, "capital", normalsForCaps, important);
        ApplyValue(writer, "east-asian", normalsForEastAsian, important);
        ApplyValue(writer, "ligature", normalsForLigatures, important);
        ApplyValue(writer, "numeric", normalsForNumeric, important);
        ApplyValue(writer, "position", normalsForPosition, important);
    }
}
