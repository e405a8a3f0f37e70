/*
 * Expands a left-border shorthand into three longhand declarations, written in the order color,
 * style, width. CollectBorderRules sorts each value in the chain into per-longhand lists by node
 * kind. It checks keywords against the keyword sets of the top-border color, style and width
 * properties. Any list left empty gets a single string-table fallback before all three are written
 * with the same important flag.
 */
using System.Collections.Generic;

/// <summary>
/// Represents the left border shorthand style property.
/// </summary>
internal sealed class BorderLeftShorthandProperty : ParameterWriterBase
{
    public BorderLeftShorthandProperty()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522937614);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderLeft;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        NamedDictionary<ValueCodeBase> colorKeywords = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BorderTopColor)).GetKeywords();
        NamedDictionary<ValueCodeBase> styleKeywords = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BorderTopStyle)).GetKeywords();
        NamedDictionary<ValueCodeBase> widthKeywords = ((TokenResolver)resolver.GetPropertyByKey(CssProperty2.BorderTopWidth)).GetEntries();

        List<INodeTree> colors = new List<INodeTree>();
        List<INodeTree> styles = new List<INodeTree>();
        List<INodeTree> widths = new List<INodeTree>();

        // Each node is classified by GetDepth: 12 joins all three lists, 27 joins only colors, 13
        // through 23 join only widths, and any other code is dropped.
        foreach (INodeTree node in OperandBase.DetachChain(value))
        {
            switch (node.GetDepth())
            {
                case 12:
                    colors.Add(node);
                    styles.Add(node);
                    widths.Add(node);
                    break;
                case 35:
                    {
                        // A keyword is matched in lower case against each set and may join several
                        // lists; a keyword that matches only the style set lands only in styles.
                        string keyword = node.GetLabel().ToLowerInvariant();
                        if (colorKeywords.Get(keyword) != null)
                        {
                            colors.Add(node);
                        }

                        if (styleKeywords.Get(keyword) != null)
                        {
                            styles.Add(node);
                        }

                        if (widthKeywords.Get(keyword) != null)
                        {
                            widths.Add(node);
                        }

                        break;
                    }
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

        // All three fallbacks are the same string-table value, so a shorthand with no width still
        // writes a width declaration.
        if (colors.Count == 0)
        {
            colors.Add(OperandBase.CreateString(null, StringTable.GetString(1522935026)));
        }

        if (styles.Count == 0)
        {
            styles.Add(OperandBase.CreateString(null, StringTable.GetString(1522935026)));
        }

        if (widths.Count == 0)
        {
            widths.Add(OperandBase.CreateString(null, StringTable.GetString(1522935026)));
        }

        WriteDeclaration(writer, StringTable.GetString(1522937762), colors, important);
        WriteDeclaration(writer, StringTable.GetString(1522937420), styles, important);
        WriteDeclaration(writer, StringTable.GetString(1522937582), widths, important);
    }
}
