/*
 * Splits a column-rule value into three token lists and writes each under its own output property
 * name. Keyword tokens are classified with the lookups of the border-top colour, style and width
 * properties. The three lists are then written in that order by the base ApplyValue.
 */
using System.Collections.Generic;

internal sealed class ColumnRuleBinder : PropertyBinderBase
{
    
    public override string GetName() => StringDecoder.DecodeString(312675093);

    public override CssProperty GetKind() => CssProperty.ColumnRule;

    public override bool IsEmptyAllowed() => false;

    
    public override void ApplyValue(ParseContext styles, IPropertyWriter context, Context2 element, bool format)
    {
        // The border-top lookups are used here only to decide which part each keyword token
        // belongs to.
        var rowRuleColor = ((NamedValueReader)styles
            .csho(CssProperty.BorderTopColor))
            .GetLookup();

        var rowRuleStyle = ((NamedValueReader)styles
            .csho(CssProperty.BorderTopStyle))
            .GetLookup();

        var rowRuleWidth = ((TypeNameReader)styles
                .csho(CssProperty.BorderTopWidth))
            .GetKnownTypes();

        var cellElements =
            new List<Context2> { };
        var borderElements =
            new List<Context2> { };
        var lineElements =
            new List<Context2> { };

        string str;
        foreach (Context2 element2 in ExpressionNode.Detach(element))
        {
            switch (element2.Kind())
            {
                // Kind 12 goes to every list. A kind 35 keyword is lower-cased and routed by each
                // lookup that knows it, so a keyword known to several lookups is added to each of
                // their lists. Unlisted kinds are dropped.
                case 12:
                    cellElements.Add(element2);
                    borderElements.Add(element2);
                    lineElements.Add(element2);
                    break;
                case 35:
                    str = element2.GetText().ToLowerInvariant();
                    if (rowRuleColor.ceqg(str) != null)
                    {
                        cellElements.Add(element2);
                    }

                    if (rowRuleStyle.ceqg(str) != null)
                    {
                        borderElements.Add(element2);
                    }

                    if (rowRuleWidth.ceqg(str) != null)
                    {
                        lineElements.Add(element2);
                    }

                    break;
                // Kind 27 tokens go only to the list classified by the colour lookup.
                case 27:
                    cellElements.Add(element2);
                    break;
                // Kinds 13 to 23 go only to the list classified by the width lookup.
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
                    lineElements.Add(element2);
                    break;
                default: continue;
            }
        }

        // Each list is written even when empty, and a token found in several lists is written
        // under several names.
        ApplyValue(context, StringDecoder.DecodeString(312675085), cellElements, format);
        ApplyValue(context, StringDecoder.DecodeString(312675107), borderElements, format);
        ApplyValue(context, StringDecoder.DecodeString(312675019), lineElements, format);
    }
}
