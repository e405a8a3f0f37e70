/*
 * Converts three kinds of style elements read through a shared token reader into FractionStyle,
 * RadicalStyle or DelimiterStyle objects, and adds each one to the context's styles under the
 * current style name. Each Convert method first walks the element's attributes. Font attributes go
 * to DocumentContext3.ReadFontAttributes, listed but unsupported names raise MajorFormattingLoss
 * warnings, and others raise UnexpectedContent. It then walks the child elements, appending each
 * supported part to a pattern string that becomes the style's label. Text-pair children add pairs
 * to the style instead of text.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class FieldCodeConverter
{
    /// <summary>
    /// Builds the style, fills it from the element's attributes and children, and only then adds it
    /// to the context's styles; flag is passed to AddStyle unchanged.
    /// </summary>
    internal static void ConvertFractionObject(DocumentContext3 context, bool flag)
    {
        TokenReader4 reader = context.GetCurrentToken();
        string elementName = reader.GetName();
        FractionStyle style = new FractionStyle();
        ReadFractionAttributes(context, style, elementName);
        ReadFractionContent(context, reader, elementName, style);
        context.GetStyles().AddStyle(style, context.GetCurrentStyleName(), flag);
    }

    /// <summary>
    /// Same sequence as ConvertFractionObject, but with the radical readers, whose content also
    /// takes number and scientific format parts.
    /// </summary>
    internal static void ConvertRadicalObject(DocumentContext3 context, bool flag)
    {
        TokenReader4 reader = context.GetCurrentToken();
        string elementName = reader.GetName();
        RadicalStyle style = new RadicalStyle();
        ReadRadicalAttributes(context, style, elementName);
        ReadRadicalContent(context, reader, elementName, style);
        context.GetStyles().AddStyle(style, context.GetCurrentStyleName(), flag);
    }

    /// <summary>
    /// Same sequence again with the delimiter readers, which take only colors, literals and text
    /// pairs.
    /// </summary>
    internal static void ConvertDelimiterObject(DocumentContext3 context, bool flag)
    {
        TokenReader4 reader = context.GetCurrentToken();
        string elementName = reader.GetName();
        DelimiterStyle style = new DelimiterStyle();
        ReadDelimiterAttributes(context, style, elementName);
        ReadDelimiterContent(context, reader, elementName, style);
        context.GetStyles().AddStyle(style, context.GetCurrentStyleName(), flag);
    }

    /// <summary>
    /// Walks each child and appends its text to the pattern. Literal text is quoted, and its start
    /// and end offsets are recorded so that the later hour lowercasing leaves it untouched.
    /// </summary>
    private static void ReadFractionContent(DocumentContext3 context, TokenReader4 reader, string elementName, FractionStyle style)
    {
        StringBuilder pattern = new StringBuilder();
        // Set by one child kind, but it applies to the finished pattern as a whole, not only to
        // the parts after that child.
        bool useLowerCaseHours = false;
        List<int> literalRanges = new List<int>();
        while (reader.ReadNextChild(elementName))
        {
            string name = reader.GetName();
            if (name == StringTable.GetString(1247746120))
            {
                // The color child is parsed into the style itself; only the resulting color name,
                // or nothing, reaches the pattern.
                pattern.Append(ReadColorCode(context, style));
            }
            else if (name == StringTable.GetString(1247207609))
            {
                string literal = QuoteText(reader.ReadString());
                // Offsets are taken before and after the append, so each pair spans the quoted
                // text including its delimiters.
                literalRanges.Add(pattern.Length);
                pattern.Append(literal);
                literalRanges.Add(pattern.Length);
            }
            else if (name == StringTable.GetString(1247746095))
            {
                // ApplyStyle wraps the code in a format string when the child's style attribute
                // matches; otherwise the code is appended as is.
                pattern.Append(ApplyStyle(reader, StringTable.GetString(1247024257)));
            }
            else if (name == StringTable.GetString(1247746067))
            {
                pattern.Append(ApplyStyle(reader, StringTable.GetString(1247024465)));
                // The textual flag adds one more table string after this part's code.
                if (HasTextualFlag(reader))
                {
                    pattern.Append(StringTable.GetString(1247086831));
                }
            }
            else if (name == StringTable.GetString(1247746098))
            {
                pattern.Append(ApplyStyle(reader, StringTable.GetString(1247086861)));
            }
            else if (name == StringTable.GetString(1247746085))
            {
                // Appended as a single fixed character, with no attribute check.
                pattern.Append('g');
            }
            else if (name == StringTable.GetString(1247748091))
            {
                // Shares its base code with an earlier branch, but always appends an extra suffix
                // after the optionally wrapped code.
                pattern.Append(ApplyStyle(reader, StringTable.GetString(1247024257)) + StringTable.GetString(1247086763));
            }
            else if (name == StringTable.GetString(1246904874))
            {
                pattern.Append(ApplyStyle(reader, StringTable.GetString(1247024505)));
            }
            else if (name == StringTable.GetString(1247746063))
            {
                // This part also sets a flag that later lowercases every 'H' in the whole pattern,
                // outside quoted literal text.
                pattern.Append(StringTable.GetString(1247031584));
                useLowerCaseHours = true;
            }
            else if (name == StringTable.GetString(1246904870))
            {
                pattern.Append(ApplyStyle(reader, StringTable.GetString(1247024201)));
            }
            else if (name == StringTable.GetString(1247748073))
            {
                pattern.Append(ApplyStyle(reader, StringTable.GetString(1247024153)));
            }
            else if (name == StringTable.GetString(1247748053)
                || name == StringTable.GetString(1247797686)
                || name == StringTable.GetString(1247748059))
            {
                // These three child kinds are dropped with a MajorFormattingLoss warning; any
                // other unknown child here is skipped without a warning.
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.Skip();
            }
            else
            {
                reader.Skip();
            }
            // Runs after every child, whichever branch handled it; it never changes the pattern
            // and can only raise warnings.
            ReadPartAttributes(context, reader);
        }

        string result = pattern.ToString();
        // The replacement covers the whole result, including parts appended before the flag, but
        // not quoted literal text.
        if (useLowerCaseHours)
        {
            // literalRanges holds start/end pairs; the text before, between and after them is
            // lowercased.
            int start = 0;
            for (int i = 0; i < literalRanges.Count; i += 2)
            {
                // Replace takes a start and a count. The count stops at the next literal's start,
                // and then start jumps past that literal's end. With ranges [2,5] on a 7-character
                // pattern, positions 0-1 and 5-6 are lowercased.
                pattern.Replace('H', 'h', start, literalRanges[i] - start);
                start = literalRanges[i + 1];
            }
            // Covers the text after the last literal, or the whole pattern when there were no
            // literals.
            pattern.Replace('H', 'h', start, pattern.Length - start);
            result = pattern.ToString();
        }
        // The label is the final pattern, which is empty if no child contributed text.
        style.SetLabel(result);
    }

    /// <summary>
    /// Checks the current node's attributes for three names and warns once for each one present;
    /// every other attribute is passed over silently.
    /// </summary>
    private static void ReadPartAttributes(DocumentContext3 context, TokenReader4 reader)
    {
        string elementName = reader.GetName();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetName();
            if (name == StringTable.GetString(1247651365)
                || name == StringTable.GetString(1247748026)
                || name == StringTable.GetString(1247748012))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
        }
    }

    /// <summary>
    /// Moves the shared reader back to the element before walking its attributes. Two attributes
    /// are kept as codes for ApplyLocale, and the eleven listed names only warn.
    /// </summary>
    private static void ReadFractionAttributes(DocumentContext3 context, FractionStyle style, string elementName)
    {
        TokenReader4 reader = context.GetCurrentToken();
        reader.MoveToElement();
        string primaryCode = string.Empty;
        string secondaryCode = string.Empty;
        while (reader.MoveToNextAttribute())
        {
            // Font attributes are consumed here and never reach the name checks below.
            if (DocumentContext3.ReadFontAttributes(reader, style))
            {
                continue;
            }

            string name = reader.GetName();
            if (name == StringTable.GetString(1247568146))
            {
                primaryCode = reader.GetValue();
            }
            else if (name == StringTable.GetString(1247747968))
            {
                secondaryCode = reader.GetValue();
            }
            else if (name == StringTable.GetString(1247747991)
                || name == StringTable.GetString(1247747954)
                || name == StringTable.GetString(1247747940)
                || name == StringTable.GetString(1247747912)
                || name == StringTable.GetString(1246928286)
                || name == StringTable.GetString(1247037779)
                || name == StringTable.GetString(1247747889)
                || name == StringTable.GetString(1247747859)
                || name == StringTable.GetString(1247747838)
                || name == StringTable.GetString(1247747807)
                || name == StringTable.GetString(1247747771))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }
        // Called once after all attributes, so both codes are in place whatever order they
        // appeared in.
        ApplyLocale(style, primaryCode, secondaryCode);
    }

    /// <summary>
    /// Does nothing when neither code has a value, so elements without them get no property bag.
    /// Otherwise it creates the bag if it is absent and stores under key 380 the code that
    /// SizeNameToCode returns for both values joined by a format string.
    /// </summary>
    private static void ApplyLocale(FractionStyle style, string primaryCode, string secondaryCode)
    {
        if (!StringHelper.HasValue(primaryCode) && !StringHelper.HasValue(secondaryCode))
        {
            return;
        }
        if (style.GetProperties() == null)
        {
            style.SetProperties(new PropertyBag4());
        }
        style.GetProperties().SetProperty(380, DocumentCodeTables.SizeNameToCode(string.Format(StringTable.GetString(1247147160), primaryCode, secondaryCode)));
    }

    /// <summary>
    /// The attribute value is compared ignoring case, so values that differ only in case give the
    /// same result.
    /// </summary>
    private static bool HasStyleFlag(TokenReader4 reader)
    {
        return string.Equals(reader.GetAttribute(StringTable.GetString(1247103895), StringTable.GetString(1247194397)), StringTable.GetString(1247194420), StringComparison.OrdinalIgnoreCase);
    }

    private static bool HasTextualFlag(TokenReader4 reader)
    {
        return string.Equals(reader.GetAttribute(StringTable.GetString(1247747744), StringTable.GetString(1247031870)), StringTable.GetString(1247031850), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns the code unchanged unless the style flag is set, in which case the code is inserted
    /// into a format string.
    /// </summary>
    private static string ApplyStyle(TokenReader4 reader, string pattern)
    {
        if (!HasStyleFlag(reader))
        {
            return pattern;
        }
        return string.Format(StringTable.GetString(1247792436), pattern);
    }

    /// <summary>
    /// Unlike the fraction reader, every recognised non-font attribute, including the two that the
    /// fraction reader keeps as codes, only raises a warning here.
    /// </summary>
    private static void ReadRadicalAttributes(DocumentContext3 context, RadicalStyle style, string elementName)
    {
        TokenReader4 reader = context.GetCurrentToken();
        reader.MoveToElement();
        while (reader.MoveToNextAttribute())
        {
            if (DocumentContext3.ReadFontAttributes(reader, style))
            {
                continue;
            }

            string name = reader.GetName();
            if (name == StringTable.GetString(1247568146)
                || name == StringTable.GetString(1247747991)
                || name == StringTable.GetString(1247747968)
                || name == StringTable.GetString(1247747912)
                || name == StringTable.GetString(1246928286)
                || name == StringTable.GetString(1247037779)
                || name == StringTable.GetString(1247747889)
                || name == StringTable.GetString(1247747859)
                || name == StringTable.GetString(1247747838)
                || name == StringTable.GetString(1247747807))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }
    }

    /// <summary>
    /// Builds the label from color, literal, number and scientific parts; a text-pair child adds a
    /// pair to the style instead of to the pattern.
    /// </summary>
    private static void ReadRadicalContent(DocumentContext3 context, TokenReader4 reader, string elementName, RadicalStyle style)
    {
        StringBuilder pattern = new StringBuilder();
        while (reader.ReadNextChild(elementName))
        {
            string name = reader.GetName();
            if (name == StringTable.GetString(1247746120))
            {
                pattern.Append(ReadColorCode(context, style));
            }
            else if (name == StringTable.GetString(1247207609))
            {
                pattern.Append(QuoteText(reader.ReadString()));
            }
            else if (name == StringTable.GetString(1246923766))
            {
                // The number format part reads its own attributes and children, so the reader
                // moves past that whole child.
                pattern.Append(ReadNumberFormat(context));
            }
            else if (name == StringTable.GetString(1247747730))
            {
                pattern.Append(ReadScientificFormat(context));
            }
            else if (name == StringTable.GetString(1247797686))
            {
                ReadTextPair(context, style);
            }
            else if (name == StringTable.GetString(1247021946))
            {
                // This child kind is dropped with a MajorFormattingLoss warning; other unknown
                // children get UnexpectedContent.
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.Skip();
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
                reader.Skip();
            }
        }
        style.SetLabel(pattern.ToString());
    }

    /// <summary>
    /// Parses the current element into the given style, then reads property 160 as a ColorValue. A
    /// missing bag or key gives an empty string. A color outside the eight mapped ones warns and
    /// also gives an empty string. A mapped color returns its name between two table strings.
    /// </summary>
    private static string ReadColorCode(DocumentContext3 context, ElementBase element)
    {
        DocumentParser2.AppendParsedElement(context, element);
        if (element.GetProperties() != null)
        {
            object value = element.GetProperties().GetProperty(160);
            if (value != null)
            {
                string colorName = GetColorName((ColorValue)value);
                if (colorName == null)
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, context.GetCurrentToken().GetName());
                    return string.Empty;
                }
                return StringTable.GetString(1247211564) + colorName + StringTable.GetString(1247145217);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Maps exactly eight ColorValue members to table strings and returns null for any other value,
    /// which ReadColorCode reports as a loss.
    /// </summary>
    private static string GetColorName(ColorValue color)
    {
        if (color == ColorValue.Black)
        {
            return StringTable.GetString(1247148399);
        }
        if (color == ColorValue.Green)
        {
            return StringTable.GetString(1247262118);
        }
        if (color == ColorValue.White)
        {
            return StringTable.GetString(1247262098);
        }
        if (color == ColorValue.Blue)
        {
            return StringTable.GetString(1247262094);
        }
        if (color == ColorValue.Magenta)
        {
            return StringTable.GetString(1247262075);
        }
        if (color == ColorValue.Yellow)
        {
            return StringTable.GetString(1247262069);
        }
        if (color == ColorValue.Cyan)
        {
            return StringTable.GetString(1247262048);
        }
        if (color == ColorValue.Red)
        {
            return StringTable.GetString(1247262045);
        }
        return null;
    }

    /// <summary>
    /// Collects two attribute values and adds them as a pair only when both are non-empty. A second
    /// value outside NumberFormatBuilder.SupportedCodes warns but is still used.
    /// </summary>
    private static void ReadTextPair(DocumentContext3 context, LabeledNode node)
    {
        TokenReader4 reader = context.GetCurrentToken();
        reader.MoveToElement();
        string elementName = reader.GetName();
        string firstValue = string.Empty;
        string secondValue = string.Empty;
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetName();
            if (name == StringTable.GetString(1247747706))
            {
                firstValue = reader.GetValue();
            }
            else if (name == StringTable.GetString(1247747683))
            {
                secondValue = reader.GetValue();
                if (!ArrayHelper.Contains(NumberFormatBuilder.SupportedCodes, secondValue))
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
                }
            }
            else if (name == StringTable.GetString(1247747667))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }

        // Children are consumed before the emptiness check, so they are skipped even when the pair
        // is rejected.
        SkipChildren(context, elementName);

        if (string.IsNullOrEmpty(firstValue) || string.IsNullOrEmpty(secondValue))
        {
            context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            return;
        }
        node.AddPair(firstValue, secondValue);
    }

    /// <summary>
    /// Warns once for each child and skips it; an element with no children produces no warning.
    /// </summary>
    private static void SkipChildren(DocumentContext3 context, string elementName)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.ReadNextChild(elementName))
        {
            reader.GetName();
            context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            reader.Skip();
        }
    }

    /// <summary>
    /// Reads two integers and a boolean from attributes, which default to 0, 0 and false when
    /// absent, and warns on two recognised but unsupported names. One known child name gets the
    /// MajorFormattingLoss warning; every child is skipped.
    /// </summary>
    private static string ReadNumberFormat(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        reader.MoveToElement();
        string elementName = reader.GetName();
        int firstNumber = 0;
        int secondNumber = 0;
        bool option = false;
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetName();
            if (name == StringTable.GetString(1247748012))
            {
                firstNumber = reader.GetIntValue();
            }
            else if (name == StringTable.GetString(1247599598))
            {
                option = reader.GetBoolValue();
            }
            else if (name == StringTable.GetString(1247747643))
            {
                secondNumber = reader.GetIntValue();
            }
            else if (name == StringTable.GetString(1247747618) || name == StringTable.GetString(1247747592))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }

        while (reader.ReadNextChild(elementName))
        {
            if (reader.GetName() == StringTable.GetString(1247747571))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.Skip();
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
                reader.Skip();
            }
        }

        // The order is swapped: BuildNumberFormat receives the second attribute's number before
        // the first.
        return NumberFormatBuilder.BuildNumberFormat(secondNumber, firstNumber, option);
    }

    /// <summary>
    /// Like ReadNumberFormat, but with a third integer. The first integer defaults to -1 instead of
    /// 0, so BuildNumberFormat receives -1 when that attribute is missing. Unrecognised attributes
    /// all get UnexpectedContent.
    /// </summary>
    private static string ReadScientificFormat(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        reader.MoveToElement();
        string elementName = reader.GetName();
        int firstNumber = -1;
        int secondNumber = 0;
        int thirdNumber = 0;
        bool option = false;
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetName();
            if (name == StringTable.GetString(1247748012))
            {
                firstNumber = reader.GetIntValue();
            }
            else if (name == StringTable.GetString(1247599598))
            {
                option = reader.GetBoolValue();
            }
            else if (name == StringTable.GetString(1247747643))
            {
                secondNumber = reader.GetIntValue();
            }
            else if (name == StringTable.GetString(1247747559))
            {
                thirdNumber = reader.GetIntValue();
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }

        SkipChildren(context, elementName);
        // Arguments go as second, third, first, option, which is not the order the attributes are
        // read in.
        return NumberFormatBuilder.BuildNumberFormat(secondNumber, thirdNumber, firstNumber, option);
    }

    /// <summary>
    /// Same attribute handling as the radical reader: font attributes are applied, the listed names
    /// warn of formatting loss, and others are unexpected.
    /// </summary>
    private static void ReadDelimiterAttributes(DocumentContext3 context, DelimiterStyle style, string elementName)
    {
        TokenReader4 reader = context.GetCurrentToken();
        reader.MoveToElement();
        while (reader.MoveToNextAttribute())
        {
            if (DocumentContext3.ReadFontAttributes(reader, style))
            {
                continue;
            }

            string name = reader.GetName();
            if (name == StringTable.GetString(1247568146)
                || name == StringTable.GetString(1247747991)
                || name == StringTable.GetString(1247747968)
                || name == StringTable.GetString(1247747912)
                || name == StringTable.GetString(1246928286)
                || name == StringTable.GetString(1247037779)
                || name == StringTable.GetString(1247747889)
                || name == StringTable.GetString(1247747859)
                || name == StringTable.GetString(1247747838)
                || name == StringTable.GetString(1247747807))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }
    }

    private static void ReadDelimiterContent(DocumentContext3 context, TokenReader4 reader, string elementName, DelimiterStyle style)
    {
        StringBuilder pattern = new StringBuilder();
        while (reader.ReadNextChild(elementName))
        {
            string name = reader.GetName();
            if (name == StringTable.GetString(1247746120))
            {
                pattern.Append(ReadColorCode(context, style));
            }
            else if (name == StringTable.GetString(1247207609))
            {
                pattern.Append(QuoteText(reader.ReadString()));
            }
            else if (name == StringTable.GetString(1247797686))
            {
                ReadTextPair(context, style);
            }
            else if (name == StringTable.GetString(1247747533))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.Skip();
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
                reader.Skip();
            }
        }
        style.SetLabel(pattern.ToString());
    }

    /// <summary>
    /// Wraps the text in a delimiter string after replacing each occurrence of that delimiter
    /// inside it with another table string. The added delimiters count toward the literal offsets
    /// that ReadFractionContent records.
    /// </summary>
    private static string QuoteText(string text)
    {
        return StringTable.GetString(1247082951)
            + text.Replace(StringTable.GetString(1247082951), StringTable.GetString(1247747506))
            + StringTable.GetString(1247082951);
    }
}
