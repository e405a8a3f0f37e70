/*
 * Turns a TextFormat into CSS class rules in a stylesheet. BuildDeclarations adds a declaration
 * for each of weight, style, stretch and decoration whose IsBusy() is false. It also adds a colour
 * unless that colour is fully transparent, and a font family when one is named. WriteFontStyle
 * wraps the block in a rule whose class selector is the name ToTargetName gives for an HtmlPart.
 * WriteTextTransform adds a text-transform declaration and always targets the innerText class.
 * Each call appends a new rule, so two calls for the same part add two rules.
 */
using GalnoRas.Conversion.Exceptions;
using System;
using System.ComponentModel;

internal static class FontStyleBuilder {
    private static DeclarationBlock BuildDeclarations(TextFormat font) {
        DeclarationBlock list = new DeclarationBlock();
        if (!font.GetWeight().IsBusy()) {
            list.Add(new CssPropertyValue<FontWeight3>(font.GetWeight(), false));
        }
        if (!font.GetStyle().IsBusy()) {
            list.Add(new CssPropertyValue<FontStyle2>(font.GetStyle(), false));
        }
        if (!font.GetStretch().IsBusy()) {
            list.Add(new CssPropertyValue<TextDecorationLine>(font.GetStretch(), false));
        }
        if (!font.GetDecoration().IsBusy()) {
            list.Add(new CssPropertyValue<FontSize2>(font.GetDecoration(), false));
        }
        if (!font.GetColor().IsFullyTransparent) {
            list.Add(new CssColor(font.GetColor()));
        }
        if (!string.IsNullOrWhiteSpace(font.GetFontFamily())) {
            // Calibri, Times New Roman and Consolas, compared ignoring case, get the generic
            // fallback family added; any other name is written alone.
            if (string.Equals(font.GetFontFamily(), "Calibri", StringComparison.OrdinalIgnoreCase) || string.Equals(font.GetFontFamily(), "Times New Roman", StringComparison.OrdinalIgnoreCase) || string.Equals(font.GetFontFamily(), "Consolas", StringComparison.OrdinalIgnoreCase)) {
                list.Add(new FontFamily3(font.GetFontFamily(), FontFamily3.GenericFamily.GetFallback()));
            } else {
                list.Add(new FontFamily3(font.GetFontFamily()));
            }
        }
        return list;
    }
    internal static string ToTargetName(HtmlPart source) {
        switch (source) {
            case HtmlPart.InnerText:
            return "innerText";
            case HtmlPart.HtmlComments:
            return "htmlComments";
            case HtmlPart.CData:
            return "cData";
            case HtmlPart.XmlTags:
            return "xmlTags";
            case HtmlPart.AttributeNames:
            return "attributeNames";
            case HtmlPart.AttributeValues:
            return "attributeValues";
        }
        // Reached for any HtmlPart value not listed above, such as a cast number. The exception
        // reports fontDestination as the parameter name.
        throw new InvalidEnumArgumentException("fontDestination", (int)(byte)source, source.GetType());
    }
    internal static void WriteFontStyle(TextFormat font, HtmlPart fontSource, CssStyleSheet cssStylesheet) {
        // Both checks run before any declaration is built, so a null argument adds nothing to the
        // stylesheet.
        if (font == null) {
            throw new ArgumentNullException("inputFont", "Internal error - Input font cannot be null on this point");
        }
        if (cssStylesheet == null) {
            throw new ArgumentNullException("outputStylesheet", "Internal error - Output stylesheet cannot be null on this point");
        }
        DeclarationBlock formattings = BuildDeclarations(font);
        SelectorRule selector = new SelectorRule(new ClassSelector(ToTargetName(fontSource)), formattings);
        cssStylesheet.GetRuleSets().AddRule(selector);
    }
    internal static void WriteTextTransform(TextFormat font, TextTransform transform, CssStyleSheet cssStylesheet) {
        DeclarationBlock list = BuildDeclarations(font);
        TextTransform3 formatting;
        // Original becomes none and FirstUpper becomes capitalize. Any other value throws before
        // the stylesheet is touched.
        switch (transform) {
            default:
            throw new InvalidEnumArgumentException("transform", (int)(byte)transform, transform.GetType());
            case TextTransform.Original:
            formatting = TextTransform3.None;
            break;
            case TextTransform.Uppercase:
            formatting = TextTransform3.Uppercase;
            break;
            case TextTransform.Lowercase:
            formatting = TextTransform3.Lowercase;
            break;
            case TextTransform.FirstUpper:
            formatting = TextTransform3.Capitalize;
            break;
        }
        // Added after the font declarations, so the rule lists those first.
        list.Add(formatting);
        SelectorRule selector = new SelectorRule(new ClassSelector(ToTargetName(HtmlPart.InnerText)), list);
        cssStylesheet.GetRuleSets().AddRule(selector);
    }
}
