/*
 * Turns a WebFont into a CSS rule and appends it to a stylesheet. ApplyFont checks its arguments,
 * then BuildDeclarations emits one declaration for each font attribute that differs from its
 * default. GetDestinationName names the rule's class after the target MarkupPart, and the
 * resulting StyleEntry is added to the stylesheet's rule sets. Nothing is cached, and each
 * successful call adds a new entry.
 */
using GalnoRas.Editor.HtmlCss.Css.Properties;
using GalnoRas.Editor.Options;
using System;
using System.ComponentModel;

internal static class WebFontCssConverter
{
    /// <summary>
    /// Declarations are added in a fixed order: weight, style, decoration line, size, color,
    /// family. A font with every attribute at its initial value, a fully transparent color and a
    /// blank name yields an empty block.
    /// </summary>
    private static CssDeclarationBlock BuildDeclarations(WebFont inputFont)
    {
        CssDeclarationBlock obj = new CssDeclarationBlock();
        FontWeight weight = inputFont.Weight;
        if (!weight.IsInitial)
        {
            obj.Add((IValueItem)FontWeight2.TryFromKeyword(weight.Value));
        }
        if (!inputFont.Style.IsInitial)
        {
            obj.Add((IValueItem)FontStyleValue.FromFontStyle(inputFont.Style));
        }
        if (!inputFont.Line.IsInitial)
        {
            obj.Add((IValueItem)TextDecorationLine2.FromLineType(inputFont.Line));
        }
        if (!inputFont.Size.IsInitial)
        {
            obj.Add((IValueItem)FontSizeDeclaration.FromSize(inputFont.Size));
        }
        // Color is skipped on full transparency rather than on IsInitial, so any color with some
        // opacity is written.
        if (!inputFont.Color.IsFullyTransparent)
        {
            obj.Add((IValueItem)new CssColorValue2(inputFont.Color));
        }
        if (!string.IsNullOrWhiteSpace(inputFont.Name))
        {
            // The three listed family names, compared case-insensitively, are written with
            // FontFamilyKind.GetDefault() as well; for example "consolas" takes this branch, while
            // any other non-blank name is written with the name alone.
            if (string.Equals(inputFont.Name, "Calibri", StringComparison.OrdinalIgnoreCase) || string.Equals(inputFont.Name, "Times New Roman", StringComparison.OrdinalIgnoreCase) || string.Equals(inputFont.Name, "Consolas", StringComparison.OrdinalIgnoreCase))
            {
                obj.Add((IValueItem)new FontFamily5(inputFont.Name, FontFamily5.FontFamilyKind.GetDefault()));
            }
            else
            {
                obj.Add((IValueItem)new FontFamily5(inputFont.Name));
            }
        }
        return obj;
    }

    /// <summary>
    /// Converts enum to string
    /// </summary>
    /// <param name="fontDestination">enum entry</param>
    /// <returns>string conversion</returns>
    /// <exception cref="InvalidEnumArgumentException">Thrown for an unknown entry</exception>
    internal static string GetDestinationName(MarkupPart fontDestination)
    {
        switch (fontDestination)
        {
            case MarkupPart.InnerText:
                return "innerText";
            case MarkupPart.HtmlComments:
                return "htmlComments";
            case MarkupPart.CData:
                return "cData";
            case MarkupPart.XmlTags:
                return "xmlTags";
            case MarkupPart.AttributeNames:
                return "attributeNames";
            case MarkupPart.AttributeValues:
                return "attributeValues";
            default:
                // A value outside the six listed cases, such as a cast integer, throws here
                // instead of producing a class name.
                throw new InvalidEnumArgumentException("fontDestination", (int)fontDestination, fontDestination.GetType());
        }
    }

    internal static void ApplyFont(WebFont inputFont, MarkupPart fontDestination, StyleSheet outputStylesheet)
    {
        if (inputFont == null)
        {
            throw new ArgumentNullException("inputFont", "Internal error - Input font cannot be null on this point");
        }
        if (outputStylesheet == null)
        {
            throw new ArgumentNullException("outputStylesheet", "Internal error - Output stylesheet cannot be null on this point");
        }
        CssDeclarationBlock inputProperties = BuildDeclarations(inputFont);
        // The class name comes only from the destination, so two calls with the same MarkupPart
        // add two rules with the same class.
        StyleEntry styleEntry = new StyleEntry(new ClassName(GetDestinationName(fontDestination)), inputProperties);
        outputStylesheet.GetRuleSets().Add(styleEntry);
    }
}
