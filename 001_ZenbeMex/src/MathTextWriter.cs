/// <summary>
/// Writes the opening markup for one math object and, when present, its property block, through the
/// element writer that the context's GetSettings returns. WriteMathObject picks by object type
/// among four forms: a bare start element, the paragraph form, the complex form (properties block
/// with node attributes, matrix column groups and run properties) and the argument form (run
/// properties plus a nonzero level). The object's own element is left open for later content.
/// WriteEndAndFlush calls WriteEndElement and then Flush. WriteAttribute turns each numeric
/// attribute key into one child element.
/// </summary>
internal static class MathTextWriter {
    /// <summary>
    /// Dispatches on GetObjectType. Each case returns right after writing, so no case closes the
    /// element it opened.
    /// </summary>
    internal static void WriteMathObject(NodeFilter node, IAttributeReader runProperties, IWarningSink2 context) {
        ElementWriter4 writer = context.GetSettings();
        writer.BeginWrite();
        switch (node.GetObjectType()) {
        // OMath, and MatrixRow below, get only a start element: no property block, attributes or
        // run properties are written for them.
        case ZenbeMex.Math.MathObjectType.OMath:
            writer.WriteStartElement(StringTable.Get(1247634198));
            return;
        case ZenbeMex.Math.MathObjectType.OMathPara:
            WriteMathPara(node, context);
            return;
        case ZenbeMex.Math.MathObjectType.Accent:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634176));
            return;
        case ZenbeMex.Math.MathObjectType.Bar:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634172));
            return;
        case ZenbeMex.Math.MathObjectType.BorderBox:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634152));
            return;
        case ZenbeMex.Math.MathObjectType.Box:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634142));
            return;
        case ZenbeMex.Math.MathObjectType.Delimiter:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634122));
            return;
        case ZenbeMex.Math.MathObjectType.Array:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634112));
            return;
        case ZenbeMex.Math.MathObjectType.GroupCharacter:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634098));
            return;
        case ZenbeMex.Math.MathObjectType.Phantom:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634081));
            return;
        // Degree, Argument, Numerator, Denominator, FunctionName, Limit and the subscript and
        // superscript parts go through WriteArgumentElement. The container types, including
        // LowerLimit and UpperLimit, go through WriteComplexElement.
        case ZenbeMex.Math.MathObjectType.Degree:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247634067));
            return;
        case ZenbeMex.Math.MathObjectType.Argument:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247634063));
            return;
        case ZenbeMex.Math.MathObjectType.Fraction:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634053));
            return;
        case ZenbeMex.Math.MathObjectType.Denominator:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247634035));
            return;
        case ZenbeMex.Math.MathObjectType.Numerator:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247634031));
            return;
        case ZenbeMex.Math.MathObjectType.Function:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247634011));
            return;
        case ZenbeMex.Math.MathObjectType.FunctionName:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247634006));
            return;
        case ZenbeMex.Math.MathObjectType.Limit:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247633984));
            return;
        case ZenbeMex.Math.MathObjectType.LowerLimit:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633980));
            return;
        case ZenbeMex.Math.MathObjectType.UpperLimit:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633965));
            return;
        case ZenbeMex.Math.MathObjectType.Matrix:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633950));
            return;
        case ZenbeMex.Math.MathObjectType.MatrixRow:
            writer.WriteStartElement(StringTable.Get(1247633940));
            return;
        case ZenbeMex.Math.MathObjectType.NAry:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633921));
            return;
        case ZenbeMex.Math.MathObjectType.Radical:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633916));
            return;
        case ZenbeMex.Math.MathObjectType.SubscriptPart:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247633896));
            return;
        case ZenbeMex.Math.MathObjectType.SuperscriptPart:
            WriteArgumentElement(node, runProperties, context, StringTable.Get(1247633892));
            return;
        case ZenbeMex.Math.MathObjectType.PreSubSuperscript:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633872));
            return;
        case ZenbeMex.Math.MathObjectType.Subscript:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633859));
            return;
        case ZenbeMex.Math.MathObjectType.SubSuperscript:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633854));
            return;
        case ZenbeMex.Math.MathObjectType.Superscript:
            WriteComplexElement(node, runProperties, context, StringTable.Get(1247633838));
            return;
        // Any type not listed throws InvalidOperationException, after BeginWrite has already run.
        default:
            throw new System.InvalidOperationException(StringTable.Get(1247212125));
        }
    }
    /// <summary>
    /// Opens the paragraph element and, only when the node has attributes, a nested properties
    /// element holding them, which it closes again. Run properties are not written for paragraphs,
    /// and the paragraph element itself stays open.
    /// </summary>
    private static void WriteMathPara(NodeFilter node, IWarningSink2 context) {
        ElementWriter4 writer = context.GetSettings();
        writer.WriteStartElement(StringTable.Get(1247633817));
        if (node.GetAttributeCount() > 0) {
            writer.WriteStartElement(StringTable.Get(1247633807));
            // The cast requires the node to also be a BorderStyleTarget; otherwise it throws
            // InvalidCastException.
            WriteAttributes((BorderStyleTarget)node, context);
            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// Opens elementName, then a properties element named elementName plus a table suffix when
    /// there is anything to put in it. Inside that element the order is fixed: node attributes,
    /// then matrix column groups, then run properties. Only the properties element is closed;
    /// elementName stays open for the object's children.
    /// </summary>
    private static void WriteComplexElement(NodeFilter node, IAttributeReader runProperties, IWarningSink2 context, string elementName) {
        ElementWriter4 writer = context.GetSettings();
        writer.WriteStartElement(elementName);
        // With no attributes, no run properties and no matrix columns, no empty properties element
        // is emitted at all.
        if (node.GetAttributeCount() > 0 || HasRunProperties(runProperties) || HasColumnProperties(node)) {
            writer.WriteStartElement(elementName + StringTable.Get(1247633779));
            WriteAttributes((BorderStyleTarget)node, context);
            if (HasColumnProperties(node)) {
                WriteColumnProperties(((MatrixRowNode)node).RowProperties(), writer);
            }
            WriteRunProperties(runProperties, context);
            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// Only Matrix nodes qualify. The &amp;&amp; short-circuits, so the MatrixRowNode cast runs
    /// only after the type check has passed.
    /// </summary>
    private static bool HasColumnProperties(NodeFilter node) {
        return node.GetObjectType() == ZenbeMex.Math.MathObjectType.Matrix && ((MatrixRowNode)node).RowProperties().GetCount() != 0;
    }
    /// <summary>
    /// Merges runs of adjacent columns with equal alignment into one group element each. Example
    /// with alignments L, L, C: at i=0 the next is L, so count becomes 2. At i=1 the next is C, so
    /// (L, 2) is written and count resets. At i=2 there is no next, so (C, 1) is written.
    /// </summary>
    private static void WriteColumnProperties(IMathCollection columns, ElementWriter4 writer) {
        writer.WriteStartElement(StringTable.Get(1247633770));
        int count = 1;
        for (int i = 0; i < columns.GetCount(); i++) {
            AlignmentHolder current = columns[i];
            AlignmentHolder next = i + 1 < columns.GetCount() ? columns[i + 1] : null;
            // A run is cut once count exceeds 64. For 70 equal columns the check first fires at
            // i=64 with count 65, writing 65 columns, and the last 5 follow as a second group. No
            // group holds more than 65 columns.
            if (next == null || current.GetAlignment() != next.GetAlignment() || count > 64) {
                WriteColumn(current, count, writer);
                count = 1;
            } else {
                count++;
            }
        }
        writer.WriteEndElement();
    }
    /// <summary>
    /// Writes one column group as two nested elements holding the repeat count and the formatted
    /// alignment, then closes both, leaving the writer at the same depth.
    /// </summary>
    private static void WriteColumn(AlignmentHolder column, int count, ElementWriter4 writer) {
        writer.WriteStartElement(StringTable.Get(1247633766));
        writer.WriteStartElement(StringTable.Get(1247633747));
        writer.WriteElement(StringTable.Get(1247633742), count);
        writer.WriteElement(StringTable.Get(1247633720), WordEnumConverter.FormatHorizontalAlignment(column.GetAlignment()));
        writer.WriteEndElement();
        writer.WriteEndElement();
    }
    /// <summary>
    /// Walks the key/value pairs by index and writes each one through WriteAttribute in stored
    /// order.
    /// </summary>
    private static void WriteAttributes(BorderStyleTarget target, IWarningSink2 context) {
        for (int i = 0; i < target.GetAttributeCount(); i++) {
            WriteAttribute(target.GetKey(i), target.GetValue(i), context);
        }
    }
    /// <summary>
    /// Maps a numeric property key to one child element and formats value by the type that key
    /// implies. Value is unboxed with a cast, so a boxed type that doesn't match the key throws
    /// InvalidCastException. Keys not listed fall through the switch and write nothing.
    /// </summary>
    private static void WriteAttribute(int key, object value, IWarningSink2 context) {
        ElementWriter4 writer = context.GetSettings();
        switch (key) {
        case 15010:
            writer.WriteElement(StringTable.Get(1247633707), EnumTextMaps.FormatMathJustification((ZenbeMex.Math.OfficeMathJustification)value));
            return;
        // These three keys share one element name and the char form; 15030 and 15290 below
        // likewise share the vertical-position form.
        case 15040:
        case 15045:
        case 15280:
            WriteCharValue(writer, StringTable.Get(1247633696), (char)value);
            return;
        case 15030:
        case 15290:
            writer.WriteElement(StringTable.Get(1247633692), EnumTextMaps.FormatChartKind((VerticalPosition)value));
            return;
        case 15050:
            writer.WriteBooleanElement(StringTable.Get(1247633672), (bool)value);
            return;
        case 15070:
            writer.WriteBooleanElement(StringTable.Get(1247633656), (bool)value);
            return;
        case 15080:
            writer.WriteBooleanElement(StringTable.Get(1247633647), (bool)value);
            return;
        case 15060:
            writer.WriteBooleanElement(StringTable.Get(1247633629), (bool)value);
            return;
        case 15090:
            writer.WriteBooleanElement(StringTable.Get(1247633613), (bool)value);
            return;
        case 15100:
            writer.WriteBooleanElement(StringTable.Get(1247633586), (bool)value);
            return;
        case 15110:
            writer.WriteBooleanElement(StringTable.Get(1247633570), (bool)value);
            return;
        case 15120:
            writer.WriteBooleanElement(StringTable.Get(1247633559), (bool)value);
            return;
        case 15140:
            writer.WriteBooleanElement(StringTable.Get(1247633543), (bool)value);
            return;
        case 15150:
            // This key's value is an IFormatNode rather than a bool, char, int or enum, and it
            // becomes an empty element when auto.
            WriteSpacingValue((IFormatNode)value, writer);
            return;
        case 15170:
            writer.WriteBooleanElement(StringTable.Get(1247633523), (bool)value);
            return;
        case 15160:
            writer.WriteBooleanElement(StringTable.Get(1247633518), (bool)value);
            return;
        case 15130:
            writer.WriteBooleanElement(StringTable.Get(1247633502), (bool)value);
            return;
        case 15180:
            WriteCharValue(writer, StringTable.Get(1247633480), (char)value);
            return;
        case 15190:
            WriteCharValue(writer, StringTable.Get(1247633465), (char)value);
            return;
        case 15200:
            WriteCharValue(writer, StringTable.Get(1247633450), (char)value);
            return;
        case 15210:
            writer.WriteBooleanElement(StringTable.Get(1247633435), (bool)value);
            return;
        case 15220:
            writer.WriteElement(StringTable.Get(1247633430), EnumTextMaps.FormatAlignmentSide((ScalingMode)value));
            return;
        case 15270:
            writer.WriteElement(StringTable.Get(1247633410), (int)value);
            return;
        case 15260:
            writer.WriteElement(StringTable.Get(1247635442), (int)value);
            return;
        case 15230:
            // The flag is true when the context is disabled, or when it is enabled and
            // GetWarningInfo is nonzero. It is false only for an enabled context with zero warning
            // info.
            bool useStrictValue = !context.IsEnabled() || (int)context.GetWarningInfo() != 0;
            writer.WriteElement(StringTable.Get(1247635438), EnumTextMaps.FormatVerticalAlignment((TextAlignment)value, useStrictValue));
            return;
        case 15240:
            writer.WriteBooleanElement(StringTable.Get(1247635423), (bool)value);
            return;
        case 15250:
            writer.WriteBooleanElement(StringTable.Get(1247635407), (bool)value);
            return;
        case 15300:
            LabelAlignment alignment = (LabelAlignment)value;
            // Every alignment except Bottom is written as a formatted value. Bottom writes the
            // same element name empty, with no value.
            if (alignment != LabelAlignment.Bottom) {
                writer.WriteElement(StringTable.Get(1247635391), EnumTextMaps.FormatParagraphMode(alignment));
                return;
            }
            writer.WriteEmptyElement(StringTable.Get(1247635391));
            return;
        case 15310:
            writer.WriteBooleanElement(StringTable.Get(1247635368), (bool)value);
            return;
        case 15320:
            writer.WriteBooleanElement(StringTable.Get(1247635355), (bool)value);
            return;
        case 15330:
            writer.WriteBooleanElement(StringTable.Get(1247635348), (bool)value);
            return;
        case 15340:
            writer.WriteBooleanElement(StringTable.Get(1247635332), (bool)value);
            return;
        case 15450:
            writer.WriteBooleanElement(StringTable.Get(1247635307), (bool)value);
            return;
        case 15460:
            writer.WriteElement(StringTable.Get(1247635291), EnumTextMaps.FormatReadingDirection((BarType)value));
            return;
        case 15490:
            writer.WriteElement(StringTable.Get(1247635286), (int)value);
            return;
        case 15500:
            writer.WriteElement(StringTable.Get(1247635270), (int)value);
            return;
        case 15470:
            writer.WriteBooleanElement(StringTable.Get(1247635250), (bool)value);
            return;
        case 15480:
            writer.WriteElement(StringTable.Get(1247635234), (int)value);
            return;
        case 15510:
            writer.WriteElement(StringTable.Get(1247635230), EnumTextMaps.FormatBorderKind((ScriptLayout)value));
            return;
        case 15520:
            writer.WriteBooleanElement(StringTable.Get(1247635215), (bool)value);
            return;
        case 15530:
            writer.WriteBooleanElement(StringTable.Get(1247635199), (bool)value);
            return;
        case 15540:
            writer.WriteBooleanElement(StringTable.Get(1247635183), (bool)value);
            return;
        case 15550:
            writer.WriteBooleanElement(StringTable.Get(1247635167), (bool)value);
            return;
        }
    }
    /// <summary>
    /// An auto value becomes an empty element. Otherwise the same element is written with a
    /// two-item array: a table string and the value's ToString() text.
    /// </summary>
    internal static void WriteSpacingValue(IFormatNode value, ElementWriter4 writer) {
        if (value.IsAuto()) {
            writer.WriteEmptyElement(StringTable.Get(1247635144));
            return;
        }
        writer.WriteElement(StringTable.Get(1247635144), new object[]{StringTable.Get(1247635140), value.GetValue().ToString()});
    }
    /// <summary>
    /// Opens elementName and writes run properties straight inside it, with no wrapping properties
    /// block. A level element is added only when the level is nonzero. The cast means only
    /// MathObjectFilter nodes may reach this method, and elementName stays open.
    /// </summary>
    private static void WriteArgumentElement(NodeFilter node, IAttributeReader runProperties, IWarningSink2 context, string elementName) {
        ElementWriter4 writer = context.GetSettings();
        writer.WriteStartElement(elementName);
        WriteRunProperties(runProperties, context);
        int level = ((MathObjectFilter)node).GetLevel();
        // Level 0 writes nothing, so a zero level leaves no trace in the output.
        if (level != 0) {
            writer.WriteStartElement(StringTable.Get(1247635126));
            writer.WriteElement(StringTable.Get(1247635104), level);
            writer.WriteEndElement();
        }
    }
    /// <summary>
    /// Run properties count as present whenever Value() is nonzero; zero means none.
    /// </summary>
    private static bool HasRunProperties(IAttributeReader runProperties) {
        return runProperties.Value() != 0;
    }
    /// <summary>
    /// Writes nothing when there are no run properties. Otherwise it opens the run-properties
    /// element and writes its content in one of two ways. When IsSet is true, a border set goes
    /// through DocumentWriter3; otherwise a property bag goes through context.Subscribe. Either
    /// way, the element is then closed by name.
    /// </summary>
    private static void WriteRunProperties(IAttributeReader runProperties, IWarningSink2 context) {
        if (!HasRunProperties(runProperties)) {
            return;
        }
        ElementWriter4 writer = context.GetSettings();
        writer.WriteStartElement(StringTable.Get(1247635090));
        if (runProperties.IsSet()) {
            DocumentWriter3.WriteParagraphProperties(StringTable.Get(1247584574), (BorderSet6)runProperties, (AttributeWriter2)context);
        } else {
            PropertyBag4 properties = (PropertyBag4)runProperties;
            // With revisions, Subscribe runs once inside each revision wrapper, so a bag with both
            // an insert and a delete revision is written twice, insert first. A bag without any
            // revision is written once, unwrapped.
            if (properties.HasInsertRevision() || properties.HasDeleteRevision()) {
                if (properties.HasInsertRevision()) {
                    // Each BeginRevision call receives the context's warning count as read at that
                    // moment.
                    writer.BeginRevision(properties.GetInsertRevision(), context.GetWarningCount());
                    context.Subscribe(properties);
                    writer.EndRevision();
                }
                if (properties.HasDeleteRevision()) {
                    writer.BeginRevision(properties.GetDeleteRevision(), context.GetWarningCount());
                    context.Subscribe(properties);
                    writer.EndRevision();
                }
            } else {
                context.Subscribe(properties);
            }
        }
        writer.WriteEndElement(StringTable.Get(1247635090));
    }
    /// <summary>
    /// Closes the current element and then calls Flush, in that order.
    /// </summary>
    internal static void WriteEndAndFlush(ElementWriter4 writer) {
        writer.WriteEndElement();
        writer.Flush();
    }
    /// <summary>
    /// Writes elementName with a single attribute holding the character. '\0' becomes an empty
    /// attribute value rather than a NUL character, and the element is closed by name.
    /// </summary>
    private static void WriteCharValue(ElementWriter4 writer, string elementName, char value) {
        string text = value != '\0' ? value.ToString() : string.Empty;
        writer.WriteStartElement(elementName);
        writer.WriteAttribute(StringTable.Get(1247635075), text);
        writer.WriteEndElement(elementName);
    }
}
