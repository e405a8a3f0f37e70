/*
 * Expands the inherited text-decoration shorthand into its color, style and line longhands. Each
 * node of the value chain is sorted by kind. Kind 12 goes to all three lists and kind 27 goes to
 * colors. Kind 35 keywords are matched case-insensitively against the keyword tables of the
 * longhands, in the order color, style, line. The three lists are then written through the base
 * class's CollectBorderRules overload.
 */
using System;
using System.Collections.Generic;

internal class TextDecorationProperty : ParameterWriterBase
{
    public TextDecorationProperty()
    {
    }

    public override string GetName()
    {
        return "text-decoration";
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.TextDecoration;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override void CollectBorderRules(StyleResolver context, IWriter text, INodeTree value, bool isCSS3Value)
    {
        // The longhand properties are fetched from the resolver and cast to PropertyBase, and
        // their keyword tables decide where each keyword goes.
        var decorationColor = ((PropertyBase) context.GetPropertyByKey(CssProperty2.TextDecorationColor)).GetValueList();
        var decorationStyle = ((PropertyBase) context.GetPropertyByKey(CssProperty2.TextDecorationStyle)).GetValueList();
        var decorationLine = ((PropertyBase) context.GetPropertyByKey(CssProperty2.TextDecorationLine)).GetValueList();

        var colors = new List<INodeTree>();
        var styles = new List<INodeTree>();
        var lines = new List<INodeTree>();

        foreach (var v in OperandBase.DetachChain(value))
        {
            switch (v.GetDepth())
            {
                case 12:
                    colors.Add(v);
                    styles.Add(v);
                    lines.Add(v);
                    break;
                case 35:
                {
                    var str = v.GetLabel().ToLowerInvariant();
                    // A keyword found in more than one table goes only to the first match,
                    // checking color before style and style before line.
                    if (decorationColor.Get(str) != null)
                    {
                        colors.Add(v);
                    }
                    else if (decorationStyle.Get(str) != null)
                    {
                        styles.Add(v);
                    }
                    else if (decorationLine.Get(str) != null)
                    {
                        lines.Add(v);
                    }
                    else
                    {
                        // An unknown keyword stops the expansion with the exception that
                        // CreateName builds. Nodes of any kind other than 12, 27 and 35 are
                        // ignored.
                        throw CreateName(str);
                    }
                }
                    break;
                case 27:
                {
                    colors.Add(v);
                }
                    break;
            }
        }

        CollectBorderRules(text, "text-decoration-color", colors, isCSS3Value);
        CollectBorderRules(text, "text-decoration-style", styles, isCSS3Value);
        CollectBorderRules(text, "text-decoration-line", lines, isCSS3Value);
    }
}
