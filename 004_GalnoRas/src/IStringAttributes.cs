/*
 * Cloneable view of text formatting. It holds bold, italic, underline and hidden flags, a font
 * name, colour and background strings, alternate text, a CSS rule set, opening and closing quote
 * types and a tag case, plus preserved and empty checks.
 */
using System;
using GalnoRas.Editor.HtmlCss.Serialization;

internal interface IStringAttributes : ICloneable
{
    bool GetIsBold();

    string GetFontName();

    bool GetIsItalic();

    string GetColor();

    bool GetIsUnderlined();

    string GetBackground();

    bool GetIsHidden();

    string GetAlternateText();

    CssRuleSet GetCssRule();

    QuoteType GetOpeningQuote();

    QuoteType GetClosingQuote();

    TagRenderingCase GetTagCase();

    bool GetIsPreserved();

    bool GetIsEmpty();
}
