/*
 * Writes text runs into a page payload. It picks an encoding format by font name and swaps the
 * font when glyphs are missing. Small-caps text is split into tokens. For each line it opens a
 * text group if needed, then sets style, size, render mode and colors. The line is positioned with
 * either a full matrix or a relative move, and the string is written followed by a pending suffix.
 * Group state, the current matrix, the last offsets and the suffix carry over between calls; the
 * owner calls EndGroup before any non-text output.
 */
using System;
using System.Text;

internal sealed class TextLineRenderer
{
    /// <summary>
    /// The fallback font is resolved once and shared across all instances; it keeps the size and
    /// style of the first ChooseFont call.
    /// </summary>
    private static bool fallbackResolved;
    private static TextFont2 fallbackFont;

    private readonly ConversionContext context;
    private readonly PayloadWriter6 writer;
    private bool groupOpen;
    private double lastOffsetX;
    private double lastOffsetY;
    private Transform2 currentMatrix;
    /// <summary>
    /// Written after the next shown string and then reset to its default, so a change made by
    /// UpdateMatrix affects one run only.
    /// </summary>
    private String pendingSuffix;

    internal TextLineRenderer(ConversionContext context, PayloadWriter6 writer)
    {
        this.context = context;
        this.writer = writer;
    }

    internal void WriteText(TextShape text)
    {
        String content = this.ExpandTabs(text.GetText());
        ImageFormat6 format;
        if (this.context.GetOptions().GetFontFormats().ContainsKey(text.GetFont().GetFontName()))
        {
            format = this.context.GetOptions().GetFontFormats()[text.GetFont().GetFontName()];
        }
        else
        {
            format = this.context.GetOptions().GetDefaultFontFormat();
        }

        bool isUnicode = true;
        // With flag 1 set, the Unicode path is used only for non-ASCII content; for example "abc"
        // goes to the compressed path. Without flag 1 the Unicode path is always used.
        if (CollectionHelper.HasFlag((int) format, 1))
        {
            isUnicode = !BinaryUtil.IsAsciiOnly(content);
            if (isUnicode && !CollectionHelper.HasFlag((int) format, 4) && !CollectionHelper.HasFlag((int) format, 2))
            {
                format |= ImageFormat6.Unicode;
            }
        }

        TextFont2 font = text.GetFont();
        // A single unsupported character is enough to switch the whole run to a substitute font.
        if (!AllCharsSupported(font, content))
        {
            font = ChooseFont(font, content);
        }

        TextStyleBase style = this.context.GetWriter().CreateTextStyle(font, isUnicode, format);
        // Caps mode, small-caps scale and width measurement below all come from the original font,
        // even when a substitute font was chosen.
        if (text.GetFont().GetCapsMode() == FontVariant.Normal)
        {
            this.WriteLine(content, style, text.GetPosition(), 1.0f, isUnicode, text);
        }
        else
        {
            CamelCaseTokenizer tokens = new CamelCaseTokenizer(content);
            Vector3D2 position = text.GetPosition();
            while (tokens.MoveNext())
            {
                if (!tokens.Current.IsLowerCase())
                {
                    this.WriteLine(tokens.Current.GetText(), style, position, 1.0f, isUnicode, text);
                }
                else
                {
                    // Lowercase tokens are uppercased and drawn at the small-caps scale; uppercase
                    // tokens are drawn at full size.
                    this.WriteLine(tokens.Current.GetText().ToUpperInvariant(), style, position,
                        text.GetFont().GetSmallCapsScale(), isUnicode, text);
                }

                // The x position advances by the width of the original token, not of the
                // uppercased text.
                position.SetX(position.GetX() + text.GetFont().MeasureWidth(tokens.Current.GetText()));
            }
        }
    }

    private void WriteLine(String content, TextStyleBase style, Vector3D2 position, float scale, bool isUnicode, TextShape text)
    {
        this.BeginGroup();
        this.context.GetLink().SetLineStyle(style, text.GetFont().GetSize(), this.writer);
        this.context.GetLink().SetOpacity(text.GetLineWidth(), this.writer);
        this.UpdateMatrix(style, position, scale);
        // Mode 0 is used when the anchor is transparent and the style is not bold. Otherwise mode
        // 2 is used when there is an origin color and mode 1 when there is not.
        if (text.GetAnchor() == ArgbColor3.Transparent && !style.IsBold())
        {
            this.SetTextMode(0);
            this.context.GetLink().SetHighlight(text.GetOrigin(), false, this.writer);
        }
        else
        {
            if (text.GetOrigin() != ArgbColor3.Transparent)
            {
                this.SetTextMode(2);
                this.context.GetLink().SetHighlight(text.GetOrigin(), false, this.writer);
            }
            else
            {
                this.SetTextMode(1);
            }

            // Capped at 0.5: size 10 gives 0.4, while size 30 would give 1.2 and is cut to 0.5.
            // Values below 1e-10 are forced to zero.
            text.SetOpacity(Math.Min(0.5f, text.GetFont().GetSize() / 25.0f));
            if (text.GetStoredOpacity() < 1E-10)
            {
                text.SetOpacity(0.0f);
            }

            if (style.IsBold() && text.GetAnchor().IsEmpty())
            {
                // Bold text without an anchor gets a width of size/30; for example, size 15 gives
                // 0.5.
                float width = text.GetFont().GetSize() / 30.0f;
                this.writer.WriteNamedValue(ResourceStrings2.GetString(-922785815), PdfWriter.FormatFloat(width));
                ArgbColor3 color = text.GetOrigin() != ArgbColor3.Transparent
                    ? text.GetOrigin()
                    : text.GetAnchor();
                this.context.GetLink().SetHighlight(color, true, this.writer);
            }
            else if (!text.GetAnchor().IsEmpty() && style.IsBold())
            {
                this.writer.WriteNamedValue(ResourceStrings2.GetString(-922785815), PdfWriter.FormatFloat(text.GetOpacity()));
                this.context.GetLink().SetHighlight(text.GetAnchor(), true, this.writer);
            }
            else if (!text.GetAnchor().IsEmpty())
            {
                this.writer.WriteNamedValue(ResourceStrings2.GetString(-922785815), PdfWriter.FormatFloat(text.GetOpacity()));
                this.context.GetLink().SetHighlight(text.GetAnchor(), true, this.writer);
            }
        }

        if (isUnicode)
        {
            bool encoded = this.WriteEncodedText(content, (CharacterTableWriter) style);
            bool hasLineWidth = text.GetLineWidth() != 0f;
            // When encoding fails and the line width is zero, the remembered x offset moves by the
            // run's width, so the next position check in UpdateMatrix does not treat the old
            // position as current.
            if (!encoded && !hasLineWidth)
            {
                this.lastOffsetX = this.lastOffsetX + text.GetSize().GetX();
            }
        }
        else
        {
            // The style must be a CompressedTextWriter here and a CharacterTableWriter on the
            // Unicode path, or the cast throws.
            this.WriteCompressedText(content, (CompressedTextWriter) style);
        }
    }

    internal void BeginGroup()
    {
        // Opening an already open group does nothing; a new group resets the suffix and the
        // current matrix.
        if (!this.groupOpen)
        {
            this.writer.WriteNullableString(ResourceStrings2.GetString(-922782784));
            this.groupOpen = true;
            this.pendingSuffix = ResourceStrings2.GetString(-922782761);
            this.currentMatrix = new Transform2();
        }
    }

    internal void EndGroup()
    {
        // Calling this again when no group is open writes nothing, which is why callers can use it
        // freely.
        if (this.groupOpen)
        {
            this.writer.WriteNullableString(ResourceStrings2.GetString(-922782754));
            this.groupOpen = false;
        }
    }

    private void UpdateMatrix(TextStyleBase style, Vector3D2 position, float scale)
    {
        Transform2 matrix = CreateTextMatrix(style, position);
        // The scale is prepended, so M11 becomes the scale; any scale other than 1 fails the
        // upright check.
        matrix.Scale((double) scale, (double) scale, MatrixOrder.Prepend);
        // A full matrix is written unless both the new and the current matrix are the plain
        // upright flip; only in that case can a relative move be used.
        if (!IsUprightFlipped(matrix) || !IsUprightFlipped(this.currentMatrix))
        {
            this.WriteTransform(matrix);
            this.RememberOffset(matrix);
            this.currentMatrix = matrix;
            return;
        }

        // An exact match with the last offsets means the line continues in place and nothing is
        // written.
        if (matrix.GetOffsetX() == this.lastOffsetX && matrix.GetOffsetY() == this.lastOffsetY)
        {
            return;
        }

        double deltaX = matrix.GetOffsetX() - this.currentMatrix.GetOffsetX();
        double deltaY = matrix.GetOffsetY() - this.currentMatrix.GetOffsetY();
        // A purely vertical move writes no move operator. The leading is set when deltaY differs
        // from the stored value, and the suffix is swapped so the next string ends the line. For
        // example, moving from (72,100) to (72,114) with leading 14 only swaps the suffix.
        if (deltaX == 0.0)
        {
            if (deltaY != this.context.GetLink().GetViewState().GetLeading())
            {
                this.context.GetLink().SetRotation(deltaY, this.writer);
            }

            this.pendingSuffix = ResourceStrings2.GetString(-923333390);
        }
        else if (deltaY == this.context.GetLink().GetViewState().GetLeading())
        {
            this.writer.WriteNamedValueWithPrefix(ResourceStrings2.GetString(-922782811),
                PdfWriter.FormatDouble(deltaX), PdfWriter.FormatDouble(-deltaY));
        }
        else
        {
            this.writer.WriteNamedValueWithPrefix(ResourceStrings2.GetString(-922782796),
                PdfWriter.FormatDouble(deltaX), PdfWriter.FormatDouble(-deltaY));
            // The longer move also stores deltaY as the new leading for later comparisons.
            this.context.GetLink().GetViewState().SetLeading(deltaY);
        }

        this.RememberOffset(matrix);
        this.currentMatrix = matrix;
    }

    private void WriteTransform(Transform2 matrix)
    {
        this.writer.WriteArrayInfo(matrix, ResourceStrings2.GetString(-922782845));
    }

    private static bool IsUprightFlipped(Transform2 matrix)
    {
        return matrix.GetM11() == 1.0 && matrix.GetM12() == 0.0 && matrix.GetM21() == 0.0 && matrix.GetM22() == -1.0;
    }

    private static Transform2 CreateTextMatrix(TextStyleBase style, Vector3D2 position)
    {
        // Italic styles get a fixed skew; upright styles get zero.
        double skew = style.IsItalic() ? 0.34906584f : 0f;
        return new Transform2(1.0, 0.0, skew, -1.0, position.GetX(), position.GetY());
    }

    private void RememberOffset(Transform2 matrix)
    {
        this.lastOffsetX = matrix.GetOffsetX();
        this.lastOffsetY = matrix.GetOffsetY();
    }

    private void SetTextMode(int mode)
    {
        this.context.GetLink().SetCapStyle(mode, this.writer);
    }

    private bool WriteEncodedText(String content, CharacterTableWriter style)
    {
        this.writer.WriteFieldName(ResourceStrings2.GetString(-923333573));
        // When the font name contains a certain marker, four string replacements are made before
        // encoding.
        if (style.FontName().IndexOf(ResourceStrings2.GetString(-922782838)) != -1)
        {
            content = content.Replace(ResourceStrings2.GetString(-923708363), ResourceStrings2.GetString(-923708356));
            content = content.Replace(ResourceStrings2.GetString(-923708415), ResourceStrings2.GetString(-923708408));
            content = content.Replace(ResourceStrings2.GetString(-923708387), ResourceStrings2.GetString(-923707932));
            content = content.Replace(ResourceStrings2.GetString(-923707927), ResourceStrings2.GetString(-923707920));
        }

        // Reports whether encoding succeeded; the closing string and suffix are written in either
        // case.
        bool encoded = style.TryEncodeText(content, this.writer.GetWriter());
        this.writer.WriteNullableString(ResourceStrings2.GetString(-923333629));
        this.writer.WriteNullableString(this.pendingSuffix);
        this.pendingSuffix = ResourceStrings2.GetString(-922782761);
        return encoded;
    }

    internal static bool AllCharsSupported(TextFont2 font, String content)
    {
        char[] chars = content.ToCharArray();
        int index = 0;

        while (index < chars.Length)
        {
            char character = chars[index];
            // Each character's glyph index is compared with the font's missing-glyph index. Empty
            // content passes.
            if (font.GetFont().GetFontFamily().GetGlyphIndex(character).Equals(font.GetFont().GetFontFamily().GetMissingGlyphIndex()))
            {
                return false;
            }

            ++index;
        }

        return true;
    }

    public static TextFont2 ChooseFont(TextFont2 font, String content)
    {
        if (!fallbackResolved)
        {
            if (FontRegistry2.GetInstance().ResolveFont(ResourceStrings2.GetString(-922782879), font.GetStyle(), false, false) != null)
            {
                fallbackFont = FontRegistry2.GetInstance().CreateFont(ResourceStrings2.GetString(-922782879), font.GetSize(), font.GetStyle());
            }

            fallbackResolved = true;
        }

        TextFont2 unicodeFont = FontRegistry2.GetInstance().CreateFont(ResourceStrings2.GetString(-922811780), font.GetSize(), font.GetStyle());
        TextFont2 symbolFont = FontRegistry2.GetInstance().CreateFont(ResourceStrings2.GetString(-923522113), font.GetSize(), font.GetStyle());
        // One specific font name tries the fallback font and then the Unicode font. Others try the
        // symbol font, then the fallback font, then the Unicode font. The Unicode font is returned
        // without checking its coverage.
        if (font.GetFontName() == ResourceStrings2.GetString(-923316577))
        {
            return fallbackFont != null && AllCharsSupported(fallbackFont, content) ? fallbackFont : unicodeFont;
        }
        else
        {
            return AllCharsSupported(symbolFont, content) ? symbolFont : fallbackFont != null && AllCharsSupported(fallbackFont, content) ? fallbackFont : unicodeFont;
        }
    }

    private void WriteCompressedText(String content, CharacterClassTable table)
    {
        this.writer.WriteFieldName(ResourceStrings2.GetString(-923333573));
        // Characters are added to the table before the string is written.
        table.AddCharacters(content);
        this.writer.WriteDouble(content);
        this.writer.WriteNullableString(ResourceStrings2.GetString(-923333629));
        this.writer.WriteNullableString(this.pendingSuffix);
        this.pendingSuffix = ResourceStrings2.GetString(-922782761);
    }

    private String ExpandTabs(String content)
    {
        // Text without tabs is returned unchanged.
        if (content.IndexOf('\t') == -1)
        {
            return content;
        }
        else
        {
            StringBuilder builder = new StringBuilder();

            int index;
            // Each tab becomes a fixed run of spaces, with no alignment to tab stops. With tab
            // size 4, "a\tb" becomes "a" plus four spaces plus "b"; a tab size of 0 removes the
            // tabs.
            for (index = 0; index < (long) this.context.GetOptions().GetTabSize(); ++index)
            {
                builder.Append(' ');
            }

            String tabReplacement = builder.ToString();
            builder = new StringBuilder();
            for (index = 0; index < content.Length; ++index)
            {
                char character = content[index];
                if (character == '\t')
                {
                    builder.Append(tabReplacement);
                }
                else
                {
                    builder.Append(character);
                }
            }

            return builder.ToString();
        }
    }
}
