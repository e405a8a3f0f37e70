/*
 * Applies one formatting code from the start of a text to the block's shared text run, chosen by
 * the character at position 1. Letters toggle styles, K sets a color, a quote appends literal text
 * and digits set a font size. The consumed characters are then cut from the text and the block's
 * current mode is reset to its wrap mode.
 */
using System;
using System.Drawing;
using System.Globalization;

internal sealed class FormatTagParser : TagParserBase
{
    public FormatTagParser(TextBlock block)
    {
        Cache = block;
    }

    public override ParseResult ConsumePrefix(ref string text)
    {
        int index = 1;
        switch (text[index])
        {
            case 'B':
                Cache.textRun.SetBold(!Cache.textRun.IsBold());
                break;
            case 'I':
                Cache.textRun.SetItalic(!Cache.textRun.IsItalic());
                break;
            case 'U':
                // Underline codes toggle against their own style only: U on a double underline
                // gives Single, not None.
                Cache.textRun.SetUnderline(Cache.textRun.GetUnderline() == TextAlignment.Single ? TextAlignment.None : TextAlignment.Single);
                break;
            case 'E':
                Cache.textRun.SetUnderline(Cache.textRun.GetUnderline() == TextAlignment.Double ? TextAlignment.None : TextAlignment.Double);
                break;
            case 'S':
                Cache.textRun.SetStrikeout(!Cache.textRun.IsStrikeout());
                break;
            case 'X':
                Cache.textRun.SetSuperscript(!Cache.textRun.IsSuperscript());
                break;
            case 'Y':
                Cache.textRun.SetSubscript(!Cache.textRun.IsSubscript());
                break;
            case 'K':
                // Text must be at least eight characters long, so at least one character has to
                // follow the six color characters.
                if (index + 6 >= text.Length)
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856474));
                }
                try
                {
                    // A sign at position 4 selects the theme form: "xK03+050" gives theme 3 with
                    // tint 50 / 100 = 0.5; otherwise "xKFF8000" is read as hex red 255, green 128,
                    // blue 0.
                    if (text[index + 3] == '+' || text[index + 3] == '-')
                    {
                        int theme = int.Parse(text.Substring(index + 1, 2));
                        double tint = int.Parse(text.Substring(index + 3, 4)) / 100f;
                        CellColor color = new CellColor(false);
                        color.SetColor(ColorModel.Theme, theme);
                        color.SetTint(tint);
                        Cache.textRun.SetCellColor(color);
                    }
                    else
                    {
                        int red = int.Parse(text.Substring(index + 1, 2), NumberStyles.HexNumber);
                        int green = int.Parse(text.Substring(index + 3, 2), NumberStyles.HexNumber);
                        int blue = int.Parse(text.Substring(index + 5, 2), NumberStyles.HexNumber);
                        Cache.textRun.SetColor(Color.FromArgb(red, green, blue));
                    }
                }
                catch
                {
                    // Any parse failure in either form falls back to black.
                    Cache.textRun.SetColor(Color.FromArgb(0, 0, 0));
                }
                // Moves to the last color character so the final cut removes code and color
                // together.
                index += 6;
                break;
            case '"':
            {
                index++;
                int start = index;
                while (index < text.Length && text[index] != '"')
                {
                    index++;
                }
                Cache.AppendText(text.Substring(start, index - start));
                if (index == text.Length)
                {
                    // With no closing quote, index equals the length; stepping back keeps the
                    // final Substring at the length, giving an empty result instead of throwing.
                    index--;
                }
                break;
            }
            default:
            {
                int start = index;
                while (index < text.Length && char.IsDigit(text[index]))
                {
                    index++;
                }
                if (index > start)
                {
                    Cache.textRun.SetFontSize(int.Parse(text.Substring(start, index - start)));
                    // Steps back to the last digit: "x12rest" sets size 12 and leaves "rest".
                    // Without digits only two characters are removed.
                    index--;
                }
                break;
            }
        }
        text = text.Substring(index + 1);
        Cache.currentMode = Cache.wrapMode;
        return ParseResult.Handled;
    }
}
