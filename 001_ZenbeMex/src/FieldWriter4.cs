/*
 * Turns three kinds of field elements read from a PathDataStream into field objects and hands each
 * to the context's field collector at the current insertion point. Each Load method creates its
 * field object and reads its attributes through the ReadAttributes overload for that object's
 * static type. It then builds a field code string from the child elements through the matching
 * ReadChildren overload and stores it with SetValue. The child readers share helpers for formatted
 * values, quoted text, number patterns and link targets, and all of them consume the same reader
 * in place, attributes before children. Unsupported attributes and children are reported through
 * context.Warn or skipped, and reading carries on.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class FieldWriter4
{
    /// <summary>
    /// The element name is taken before anything moves the reader; it bounds the child loop and
    /// labels every warning. The field is cast to LabelValuePair only for the collector, and isEnd
    /// is passed through unchanged.
    /// </summary>
    internal static void LoadFieldInfo(DocumentContext9 context, bool isEnd)
    {
        PathDataStream reader = context.GetReader();
        string elementName = reader.GetLocalName();

        FieldInfo2 field = new FieldInfo2();
        ReadAttributes(context, field, elementName);
        ReadChildren(context, reader, elementName, field);
        context.GetFieldCollector().AddField((LabelValuePair)field, context.GetInsertionPoint(), isEnd);
    }

    /// <summary>
    /// Same sequence as LoadFieldInfo, but because field is typed FileNameFormatter the
    /// FileNameFormatter overloads of ReadAttributes and ReadChildren are chosen, and those also
    /// accept number, decimal and link-target children.
    /// </summary>
    internal static void LoadFileNameField(DocumentContext9 context, bool isEnd)
    {
        PathDataStream reader = context.GetReader();
        string elementName = reader.GetLocalName();

        FileNameFormatter field = new FileNameFormatter();
        ReadAttributes(context, field, elementName);
        ReadChildren(context, reader, elementName, field);
        context.GetFieldCollector().AddField((LabelValuePair)field, context.GetInsertionPoint(), isEnd);
    }

    /// <summary>
    /// Same sequence again with the ShapeFieldSink overloads, whose children allow formatted
    /// values, quoted text and a link target but no number patterns.
    /// </summary>
    internal static void LoadShapeField(DocumentContext9 context, bool isEnd)
    {
        PathDataStream reader = context.GetReader();
        string elementName = reader.GetLocalName();

        ShapeFieldSink field = new ShapeFieldSink();
        ReadAttributes(context, field, elementName);
        ReadChildren(context, reader, elementName, field);
        context.GetFieldCollector().AddField((LabelValuePair)field, context.GetInsertionPoint(), isEnd);
    }

    /// <summary>
    /// Builds the field code by appending one fragment per recognised child, in document order.
    /// Several children map to fixed names passed through FormatFieldName, one appends the literal
    /// 'g', and one appends a fixed string and turns on hour lowercasing. Unrecognised children are
    /// skipped without a warning, unlike in the other two ReadChildren overloads.
    /// </summary>
    private static void ReadChildren(DocumentContext9 context, PathDataStream reader, string elementName, FieldInfo2 field)
    {
        bool useLowerCaseHours = false;
        StringBuilder code = new StringBuilder();
        // Flat list of start/end offset pairs into code, one pair per quoted-text child, so the
        // later H-to-h pass can leave quoted text untouched.
        List<int> quotedRanges = new List<int>();

        while (reader.MoveToNextChild(elementName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076310438))
                code.Append(ReadFormattedValue(context, (TextBoxSettings)field));
            else if (name == StringTable2.Lookup(-2076721033))
            {
                // Offsets are taken on both sides of the append, so each pair covers the whole
                // quoted fragment, delimiters included.
                int start = code.Length;
                code.Append(QuoteText(reader.ReadText()));
                quotedRanges.Add(start);
                quotedRanges.Add(code.Length);
            }
            else if (name == StringTable2.Lookup(-2076310407))
                code.Append(FormatFieldName(reader, StringTable2.Lookup(-2076887090)));
            else if (name == StringTable2.Lookup(-2076310419))
            {
                code.Append(FormatFieldName(reader, StringTable2.Lookup(-2076887266)));
                // The suffix is added only when the child's suffix attribute matches.
                // FormatFieldName has already been applied to the name alone, so the suffix sits
                // outside any wrapping it adds.
                if (HasSuffixFlag(reader))
                    code.Append(StringTable2.Lookup(-2076956597));
            }
            else if (name == StringTable2.Lookup(-2076310452))
                code.Append(FormatFieldName(reader, StringTable2.Lookup(-2076956631)));
            else if (name == StringTable2.Lookup(-2076310409))
                code.Append('g');
            else if (name == StringTable2.Lookup(-2076310379))
                code.Append(FormatFieldName(reader, StringTable2.Lookup(-2076887090)) + StringTable2.Lookup(-2076956521));
            else if (name == StringTable2.Lookup(-2077003795))
                code.Append(FormatFieldName(reader, StringTable2.Lookup(-2076887866)));
            else if (name == StringTable2.Lookup(-2076310375))
            {
                code.Append(StringTable2.Lookup(-2076896320));
                // Only records the request. The case change is applied once, after all children
                // are read, so it also affects hour letters appended by children before and after
                // this one.
                useLowerCaseHours = true;
            }
            else if (name == StringTable2.Lookup(-2077004263))
                code.Append(FormatFieldName(reader, StringTable2.Lookup(-2076887530)));
            else if (name == StringTable2.Lookup(-2076310341))
                code.Append(FormatFieldName(reader, StringTable2.Lookup(-2076887514)));
            else if (MatchesAny(name, -2076259602, -2076310347, -2076310361))
            {
                // These children are reported with the warning's second argument set to true,
                // while the attribute-level warnings in this file pass false. Their content is
                // then skipped.
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.SkipElement();
            }
            else
                reader.SkipElement();

            // Runs after every child, whichever branch handled it, and warns about a fixed set of
            // attribute names.
            CheckChildAttributes(context, reader);
        }

        // Every 'H' outside quoted text becomes 'h'. For example, "HH:mm" becomes "hh:mm".
        if (useLowerCaseHours)
        {
            // quotedRanges holds start/end pairs; the text before, between and after them is
            // lowercased.
            int start = 0;
            // Example: "HH:mm" (offsets 0 to 5), then a quoted fragment at 5 to 9, then "H" at 9
            // to 10 gives quotedRanges [5, 9]. The loop lowercases 0 to 5 and sets start to 9, and
            // the final Replace covers 9 to 10, so the quoted text keeps its 'H'.
            for (int i = 0; i < quotedRanges.Count; i += 2)
            {
                // count is the gap since the end of the previous pair. The pairs were added as
                // code grew, so they come in increasing order and the count is never negative.
                code.Replace('H', 'h', start, quotedRanges[i] - start);
                start = quotedRanges[i + 1];
            }
            // Covers the text after the last quoted range, or the whole string when there were no
            // quoted ranges.
            code.Replace('H', 'h', start, code.Length - start);
        }

        field.SetValue(code.ToString());
    }

    /// <summary>
    /// Reads the element name before stepping through the attributes and uses it as the warning
    /// label. Only the listed names warn; any other attribute passes silently.
    /// </summary>
    private static void CheckChildAttributes(DocumentContext9 context, PathDataStream reader)
    {
        string elementName = reader.GetLocalName();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetLocalName();
            if (MatchesAny(name, -2076409719, -2076310316, -2076310274))
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
        }
    }

    /// <summary>
    /// Attributes claimed by DocumentContext9.ReadCommonAttribute are stored on the field there. Of
    /// the rest, two are kept as link parts, a fixed list warns of formatting loss, and anything
    /// else warns as unexpected content. Both link parts default to empty, so a missing one reaches
    /// ApplyLink as an empty string.
    /// </summary>
    private static void ReadAttributes(DocumentContext9 context, FieldInfo2 field, string elementName)
    {
        PathDataStream reader = context.GetReader();
        reader.BeginAttributes();

        string firstValue = string.Empty;
        string secondValue = string.Empty;

        while (reader.MoveToNextAttribute())
        {
            if (!DocumentContext9.ReadCommonAttribute(reader, (LabelValuePair)field))
            {
                string name = reader.GetLocalName();
                if (name == StringTable2.Lookup(-2076356730))
                    firstValue = reader.GetValue();
                else if (name == StringTable2.Lookup(-2076309742))
                    secondValue = reader.GetValue();
                else if (MatchesAny(name, -2076310303, -2076309748, -2076309706, -2076309670, -2076984789,
                    -2076873805, -2076309693, -2076309651, -2076309624, -2076309591, -2076309547))
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
                else
                    context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }

        // Runs after the loop, so both parts are known whatever order the attributes came in.
        ApplyLink(field, firstValue, secondValue);
    }

    /// <summary>
    /// Does nothing unless StringHelper.IsValid accepts at least one part. Otherwise it makes sure
    /// a layout exists, creating a FontProperties when there is none, and stores attribute 380 as
    /// the two parts combined through a format string and ValueConverter2.FromString.
    /// </summary>
    private static void ApplyLink(FieldInfo2 field, string firstValue, string secondValue)
    {
        if (StringHelper.IsValid(firstValue) || StringHelper.IsValid(secondValue))
        {
            if (field.GetLayout() == null)
                field.SetLayout(new FontProperties());

            field.GetLayout().SetAttr(380, ValueConverter2.FromString(string.Format(StringTable2.Lookup(-2076911707), firstValue, secondValue)));
        }
    }

    /// <summary>
    /// True when the value GetAttribute returns for the two looked-up arguments equals the expected
    /// string, ignoring case. A null result compares unequal and gives false.
    /// </summary>
    private static bool HasFormatFlag(PathDataStream reader)
    {
        return string.Equals(reader.GetAttribute(StringTable2.Lookup(-2076937115), StringTable2.Lookup(-2076734208)),
            StringTable2.Lookup(-2076734177), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Same test as HasFormatFlag with a different attribute and expected value. It decides whether
    /// the fixed suffix follows the field name.
    /// </summary>
    private static bool HasSuffixFlag(PathDataStream reader)
    {
        return string.Equals(reader.GetAttribute(StringTable2.Lookup(-2076309518), StringTable2.Lookup(-2076897058)),
            StringTable2.Lookup(-2076897078), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns the name unchanged unless the current child carries the format flag; with the flag,
    /// the name is placed into a format string.
    /// </summary>
    private static string FormatFieldName(PathDataStream reader, string fieldName)
    {
        if (!HasFormatFlag(reader))
            return fieldName;

        return string.Format(StringTable2.Lookup(-2076251747), fieldName);
    }

    /// <summary>
    /// No attribute is kept here. Even the two names that the FieldInfo2 overload stores as link
    /// parts are in IsKnownUnsupportedAttribute, so here they only trigger a formatting-loss
    /// warning.
    /// </summary>
    private static void ReadAttributes(DocumentContext9 context, FileNameFormatter field, string elementName)
    {
        PathDataStream reader = context.GetReader();
        reader.BeginAttributes();

        while (reader.MoveToNextAttribute())
        {
            if (!DocumentContext9.ReadCommonAttribute(reader, (LabelValuePair)field))
            {
                string name = reader.GetLocalName();
                if (IsKnownUnsupportedAttribute(name))
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
                else
                    context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }
    }

    /// <summary>
    /// Each child either appends to the code, sets the link target on the field without appending
    /// anything, or is skipped with a warning. SetValue therefore always receives the built string,
    /// which may be empty.
    /// </summary>
    private static void ReadChildren(DocumentContext9 context, PathDataStream reader, string elementName, FileNameFormatter field)
    {
        StringBuilder code = new StringBuilder();

        while (reader.MoveToNextChild(elementName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076310438))
                code.Append(ReadFormattedValue(context, (TextBoxSettings)field));
            else if (name == StringTable2.Lookup(-2076721033))
                code.Append(QuoteText(reader.ReadText()));
            else if (name == StringTable2.Lookup(-2076985917))
                code.Append(ReadNumberFormat(context));
            else if (name == StringTable2.Lookup(-2076309524))
                code.Append(ReadDecimalFormat(context));
            else if (name == StringTable2.Lookup(-2076259602))
                ReadLinkTarget(context, (FieldLinkTarget)field);
            else if (name == StringTable2.Lookup(-2076887353))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.SkipElement();
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
                reader.SkipElement();
            }
        }

        field.SetValue(code.ToString());
    }

    /// <summary>
    /// Lets FormattingReader fill the settings from the current element, then looks for attribute
    /// 160 in the resulting layout. A recognised value becomes a switch wrapped in a fixed prefix
    /// and suffix. An unrecognised value warns and yields an empty string, and a missing layout or
    /// attribute also yields an empty string, so callers append the result unconditionally.
    /// </summary>
    private static string ReadFormattedValue(DocumentContext9 context, TextBoxSettings settings)
    {
        FormattingReader.ApplyFormatting(context, settings);

        if (settings.GetLayout() != null)
        {
            object value = settings.GetLayout().GetAttr(160);
            if (value != null)
            {
                // The stored object is cast to ColorValue2, so a value of any other type throws
                // InvalidCastException here.
                string formatSwitch = GetFormatSwitch((ColorValue2)value);

                if (formatSwitch == null)
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, context.GetReader().GetLocalName());
                    return string.Empty;
                }

                return StringTable2.Lookup(-2076716280) + formatSwitch + StringTable2.Lookup(-2076913842);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps eight ColorValue2 values to switch strings and returns null for any other value, which
    /// ReadFormattedValue treats as unsupported.
    /// </summary>
    private static string GetFormatSwitch(ColorValue2 value)
    {
        if (value == ColorValue2.Center)
            return StringTable2.Lookup(-2076911372);
        if (value == ColorValue2.First)
            return StringTable2.Lookup(-2076798458);
        if (value == ColorValue2.Continue)
            return StringTable2.Lookup(-2076798414);
        if (value == ColorValue2.Last)
            return StringTable2.Lookup(-2076798418);
        if (value == ColorValue2.Middle)
            return StringTable2.Lookup(-2076798373);
        if (value == ColorValue2.Nil)
            return StringTable2.Lookup(-2076798379);
        if (value == ColorValue2.Bottom)
            return StringTable2.Lookup(-2076798400);
        if (value == ColorValue2.Top)
            return StringTable2.Lookup(-2076798339);

        return null;
    }

    /// <summary>
    /// Reads a value attribute and a style attribute and sets them on the target only when both are
    /// non-empty. A style not found in NumberFormatBuilder.KnownStyles is still stored, after a
    /// formatting-loss warning. Children are not supported; they are skipped with warnings before
    /// the emptiness check, so they are consumed whether or not the target is set.
    /// </summary>
    private static void ReadLinkTarget(DocumentContext9 context, FieldLinkTarget target)
    {
        PathDataStream reader = context.GetReader();
        reader.BeginAttributes();

        string elementName = reader.GetLocalName();

        string firstValue = string.Empty;
        string style = string.Empty;
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076309996))
                firstValue = reader.GetValue();
            else if (name == StringTable2.Lookup(-2076309955))
            {
                style = reader.GetValue();
                if (!ArrayUtil2.ContainsString(NumberFormatBuilder.KnownStyles, style))
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
            else if (name == StringTable2.Lookup(-2076309971))
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            else
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
        }

        SkipChildren(context, elementName);

        // A missing part leaves the target unchanged and adds one unexpected-content warning on
        // top of any attribute warnings.
        if (string.IsNullOrEmpty(firstValue) || string.IsNullOrEmpty(style))
        {
            context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            return;
        }

        target.SetValue(firstValue, style);
    }

    /// <summary>
    /// Consumes every child of the named element through MoveToNextChild and SkipElement, warning
    /// once per child.
    /// </summary>
    private static void SkipChildren(DocumentContext9 context, string elementName)
    {
        PathDataStream reader = context.GetReader();
        while (reader.MoveToNextChild(elementName))
        {
            reader.GetLocalName();
            context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            reader.SkipElement();
        }
    }

    /// <summary>
    /// Collects style, width and a boolean flag from the attributes, defaulting to 0, 0 and false,
    /// and passes them to NumberFormatBuilder.BuildPattern. Two further attribute names and one
    /// child name are recognised only to warn of formatting loss.
    /// </summary>
    private static string ReadNumberFormat(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        reader.BeginAttributes();

        string elementName = reader.GetLocalName();

        string name;
        int style = 0;
        int width = 0;
        bool flag = false;
        while (reader.MoveToNextAttribute())
        {
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076310274))
                style = reader.GetIntValue();
            else if (name == StringTable2.Lookup(-2076327214))
                flag = reader.GetBoolValue();
            else if (name == StringTable2.Lookup(-2076309931))
                width = reader.GetIntValue();
            else if (MatchesAny(name, -2076309892, -2076309862))
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            else
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
        }

        while (reader.MoveToNextChild(elementName))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076309875))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.SkipElement();
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
                reader.SkipElement();
            }
        }

        return NumberFormatBuilder.BuildPattern(width, style, flag);
    }

    /// <summary>
    /// Like ReadNumberFormat, but it also reads a precision and starts style at -1 rather than 0,
    /// which is the value BuildPatternWithDecimals receives when no style attribute is present.
    /// Every unrecognised attribute warns as unexpected content, and every child is skipped with a
    /// warning.
    /// </summary>
    private static string ReadDecimalFormat(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        reader.BeginAttributes();

        string name;
        string elementName = reader.GetLocalName();
        int style = -1;
        int width = 0;
        int precision = 0;
        bool flag = false;
        while (reader.MoveToNextAttribute())
        {
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076310274))
                style = reader.GetIntValue();
            else if (name == StringTable2.Lookup(-2076327214))
                flag = reader.GetBoolValue();
            else if (name == StringTable2.Lookup(-2076309931))
                width = reader.GetIntValue();
            else if (name == StringTable2.Lookup(-2076309839))
                precision = reader.GetIntValue();
            else
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
        }

        SkipChildren(context, elementName);

        return NumberFormatBuilder.BuildPatternWithDecimals(width, precision, style, flag);
    }

    /// <summary>
    /// Same attribute handling as the FileNameFormatter overload.
    /// </summary>
    private static void ReadAttributes(DocumentContext9 context, ShapeFieldSink field, string elementName)
    {
        PathDataStream reader = context.GetReader();
        reader.BeginAttributes();

        while (reader.MoveToNextAttribute())
        {
            if (!DocumentContext9.ReadCommonAttribute(reader, (LabelValuePair)field))
            {
                string name = reader.GetLocalName();
                if (IsKnownUnsupportedAttribute(name))
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
                else
                    context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
            }
        }
    }

    /// <summary>
    /// Accepts formatted values, quoted text and a link target. Unlike the FieldInfo2 overload it
    /// records no quoted ranges, because no hour lowercasing happens here.
    /// </summary>
    private static void ReadChildren(DocumentContext9 context, PathDataStream reader, string elementName, ShapeFieldSink field)
    {
        StringBuilder code = new StringBuilder();

        while (reader.MoveToNextChild(elementName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076310438))
                code.Append(ReadFormattedValue(context, (TextBoxSettings)field));
            else if (name == StringTable2.Lookup(-2076721033))
                code.Append(QuoteText(reader.ReadText()));
            else if (name == StringTable2.Lookup(-2076259602))
                ReadLinkTarget(context, (FieldLinkTarget)field);
            else if (name == StringTable2.Lookup(-2076309793))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, elementName);
                reader.SkipElement();
            }
            else
            {
                context.Warn(ZenbeMex.WarningType.UnexpectedContent, false, elementName);
                reader.SkipElement();
            }
        }

        field.SetValue(code.ToString());
    }

    /// <summary>
    /// Replaces each occurrence of the delimiter string inside the text with an escape string, then
    /// wraps the result in the delimiter. The output is one quoted fragment, and empty text yields
    /// just the two delimiters.
    /// </summary>
    private static string QuoteText(string text)
    {
        return StringTable2.Lookup(-2076845273)
            + text.Replace(StringTable2.Lookup(-2076845273), StringTable2.Lookup(-2076309812))
            + StringTable2.Lookup(-2076845273);
    }

    /// <summary>
    /// Name list shared by the FileNameFormatter and ShapeFieldSink attribute readers; it is not
    /// the same as the list the FieldInfo2 reader uses.
    /// </summary>
    private static bool IsKnownUnsupportedAttribute(string name)
    {
        return MatchesAny(name, -2076356730, -2076310303, -2076309742, -2076309670, -2076984789,
            -2076873805, -2076309693, -2076309651, -2076309624, -2076309591);
    }

    /// <summary>
    /// Looks up each key in turn and compares with ==, which is ordinal and case-sensitive. Returns
    /// at the first match, and false when no key matches or no keys are given.
    /// </summary>
    private static bool MatchesAny(string name, params int[] keys)
    {
        foreach (int key in keys)
        {
            if (name == StringTable2.Lookup(key))
                return true;
        }

        return false;
    }
}
