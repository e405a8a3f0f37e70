/*
 * Reads Office Math markup from a ReaderBase2 into an IPageBuilder. Each math element becomes a
 * MathNode: it is opened with builder.Add(node, control) and closed with a bare builder.Add(), and
 * its nested content is read in between. ReadOfficeMathParagraph and ReadOfficeMath are the entry
 * points. ReadMathContent dispatches each child element by local name to a reader for that object
 * kind, and those readers call back into ReadMathContent or ReadArgument, so the tree is walked by
 * mutual recursion. Every loop walks one element's children with ReadUntilElement(endName) and
 * calls SkipToEnd for anything it does not handle. Character values pass through EncodeText, which
 * may set the writer's default encoding as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex.Math;

/// <summary>
/// All members are static and keep no fields; the only state shared between calls is held by the
/// builder, the reader it returns from Complete() and the writer it returns from Create().
/// </summary>
internal static class MathObjectReader
{
    /// <summary>
    /// Creates one paragraph node, adds it to the builder, then reads its children until the end of
    /// the element named by lookup -2076316855. Math children and paragraph properties are handled,
    /// and every other child is skipped. The closing builder.Add() must follow the loop so that all
    /// nested math is read while the paragraph is still open.
    /// </summary>
    internal static void ReadOfficeMathParagraph(IPageBuilder builder)
    {
        // The paragraph is created before the loop so that ReadParagraphProperties can set its
        // justification no matter where the properties element appears among the children.
        DefaultSchema paragraph = new DefaultSchema();
        builder.Add(paragraph);
        ReaderBase2 reader = builder.Complete();
        // Positions the reader on an element before the child loop starts, so that
        // ReadUntilElement begins from the paragraph element itself.
        reader.MoveToElement();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076316855)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076316835))
            {
                // Each math child opens and closes its own MathParagraphNode inside the paragraph.
                ReadOfficeMath(builder);
                continue;
            }

            if (name == StringTable2.Lookup(-2076274590))
            {
                ReadParagraphProperties(reader, paragraph);
                continue;
            }

            // Unknown children are skipped whole, so the loop stays aligned on sibling elements.
            reader.SkipToEnd();
        }

        // Closes the paragraph opened by builder.Add(paragraph) above.
        builder.Add();
    }

    /// <summary>
    /// Pushes a new MathParagraphNode and reads content until the end of the element named by
    /// lookup -2076316835, the same name the paragraph loop dispatches on. ReadMathContent does
    /// both the opening and the closing of that node.
    /// </summary>
    internal static void ReadOfficeMath(IPageBuilder builder)
    {
        ReadMathContent(builder, new MathParagraphNode(), StringTable2.Lookup(-2076316835));
    }

    /// <summary>
    /// Only the child named by lookup -2076407069 is used, and its value is parsed into the
    /// paragraph's justification. If that child occurs more than once, the last value wins. Other
    /// children are skipped.
    /// </summary>
    private static void ReadParagraphProperties(ReaderBase2 reader, DefaultSchema paragraph)
    {
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076274590)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076407069))
            {
                paragraph.SetJustification(EnumStringConverter.ParseOfficeMathJustification(reader.ReadValueString()));
            }
            else {
        reader.SkipToEnd(); }
        }
    }

    /// <summary>
    /// Reads one argument as a MathObjectAdapter of type Argument. Nearly every object reader calls
    /// this for its argument children, and each call produces its own opened and closed node.
    /// </summary>
    private static void ReadArgument(IPageBuilder builder)
    {
        ReadMathContent(builder, new MathObjectAdapter(MathObjectType.Argument), StringTable2.Lookup(-2076887098));
    }

    /// <summary>
    /// Convenience overload that always pushes the node, which is the normal case for any new
    /// element.
    /// </summary>
    private static void ReadMathContent(IPageBuilder builder, MathNode node, string endName)
    {
        ReadMathContent(builder, node, endName, true);
    }

    /// <summary>
    /// Central dispatcher. It optionally opens the node, then maps each child's local name to the
    /// reader for that object kind until the end element named endName. Nested objects recurse back
    /// into this method through ReadArgument or the object readers. When addNode is false, nothing
    /// is opened or closed, so the caller's node keeps receiving the content.
    /// </summary>
    private static void ReadMathContent(IPageBuilder builder, MathNode node, string endName, bool addNode)
    {
        // The control is captured before the node is pushed, so the same value goes into
        // builder.Add(node, control) and into any later builder.Add(control) call made for this
        // level.
        IValidatable control = builder.Get();
        if (addNode)
        {
            builder.Add(node, control);
        }

        // The reader is fetched after the push. Each reader method fetches it again from
        // builder.Complete() rather than receiving it as a parameter.
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(endName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076274544))
            {
                ReadMathObject(builder, new AccentObject(), StringTable2.Lookup(-2076274544));
                continue;
            }

            if (name == StringTable2.Lookup(-2076887394))
            {
                ReadMathObject(builder, new MathBarNode(), StringTable2.Lookup(-2076887394));
                continue;
            }

            if (name == StringTable2.Lookup(-2076274546))
            {
                ReadMathObject(builder, new BorderBoxFlags(), StringTable2.Lookup(-2076274546));
                continue;
            }

            if (name == StringTable2.Lookup(-2076323585))
            {
                ReadMathObject(builder, new MathBoxNode(), StringTable2.Lookup(-2076323585));
                continue;
            }

            if (name == StringTable2.Lookup(-2076887090))
            {
                ReadMathObject(builder, new DelimiterInfo(), StringTable2.Lookup(-2076887090));
                continue;
            }

            if (name == StringTable2.Lookup(-2076274498))
            {
                ReadMathObject(builder, new MathArray(), StringTable2.Lookup(-2076274498));
                continue;
            }

            if (name == StringTable2.Lookup(-2076887042))
            {
                ReadFraction(builder);
                continue;
            }

            if (name == StringTable2.Lookup(-2076311600))
            {
                ReadFunction(builder);
                continue;
            }

            if (name == StringTable2.Lookup(-2076274450))
            {
                ReadMathObject(builder, new GroupCharacterMath(), StringTable2.Lookup(-2076274450));
                continue;
            }

            // Two different element names share ReadLimitObject and differ only in the node
            // instance passed in. ReadLimitObject itself does not look at the node's type.
            if (name == StringTable2.Lookup(-2076273889))
            {
                ReadLimitObject(builder, new MathNaryPlainProps(), StringTable2.Lookup(-2076273889));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273910))
            {
                ReadLimitObject(builder, new MathFractionBarProps(), StringTable2.Lookup(-2076273910));
                continue;
            }

            if (name == StringTable2.Lookup(-2076887530))
            {
                ReadMatrix(builder);
                continue;
            }

            if (name == StringTable2.Lookup(-2076274478))
            {
                ReadNary(builder);
                continue;
            }

            // A nested element with this name is read into the current node, not into a new one:
            // addNode is false and node and endName are passed unchanged. The content is merged
            // into the enclosing object.
            if (name == StringTable2.Lookup(-2076316855))
            {
                ReadMathContent(builder, node, endName, false);
                continue;
            }

            // Same merge as the previous branch, for the name that ReadOfficeMath uses as its own
            // end element.
            if (name == StringTable2.Lookup(-2076316835))
            {
                ReadMathContent(builder, node, endName, false);
                continue;
            }

            if (name == StringTable2.Lookup(-2076274518))
            {
                ReadMathObject(builder, new MathGroupProps(), StringTable2.Lookup(-2076274518));
                continue;
            }

            if (name == StringTable2.Lookup(-2076907123))
            {
                ReadRadical(builder);
                continue;
            }

            if (name == StringTable2.Lookup(-2076274481))
            {
                ReadScriptObject(builder, new SubSuperscriptNodeFilter(), StringTable2.Lookup(-2076274481));
                continue;
            }

            if (name == StringTable2.Lookup(-2076274492))
            {
                ReadScriptObject(builder, new MathNumeratorNode(), StringTable2.Lookup(-2076274492));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273915))
            {
                ReadScriptObject(builder, new SubSuperscriptMatcher(), StringTable2.Lookup(-2076273915));
                continue;
            }

            if (name == StringTable2.Lookup(-2076274447))
            {
                ReadScriptObject(builder, new MathBarProps(), StringTable2.Lookup(-2076274447));
                continue;
            }

            if (name == StringTable2.Lookup(-2076274522))
            {
                // Argument properties are applied to the node passed into this call, not to a new
                // child. They take effect only when that node is a MathObjectAdapter.
                ReadArgumentProperties(builder, node);
                continue;
            }

            // The element named by lookup -2076316809 is handed to builder.Add(control) at every
            // level. Each property reader below repeats this same branch.
            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            // Any unrecognised element is passed to builder.Clear(). Afterwards, if the current
            // paragraph's last child is a Run, its text goes to DetectEncoding, which can set the
            // writer's default encoding from that text. A run of fewer than two characters changes
            // nothing.
            builder.Clear();
            ZenbeMex.Run run = (builder.Create().GetCurrentParagraph().LastChild as ZenbeMex.Run);
            if (run != null)
            {
                DetectEncoding(run.Text, builder.Create());
            }
        }

        // Closes the node only when this call opened it. The recursive calls with addNode false
        // must not emit an extra builder.Add(), or the opens and closes would no longer pair.
        if (addNode)
        {
            builder.Add();
        }
    }

    /// <summary>
    /// Generic reader for objects whose children are arguments plus one properties element. The
    /// node is opened, each argument child is read through ReadArgument, any other child goes to
    /// ReadObjectProperties, and the node is closed at the end.
    /// </summary>
    private static void ReadMathObject(IPageBuilder builder, MathNode node, string endName)
    {
        IValidatable control = builder.Get();
        builder.Add(node, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(endName))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076887098))
            {
                ReadArgument(builder);
                continue;
            }

            // Passes the node and the control along, so that ReadObjectProperties can choose a
            // property reader from the node's type.
            ReadObjectProperties(builder, node, control);
        }

        builder.Add();
    }

    /// <summary>
    /// Chooses the property reader by checking both the node's MathObjectType and the current local
    /// name. A properties element is read only when it matches the node's own type. For example, a
    /// properties element meant for a Bar that appears inside an Accent node is skipped. If no pair
    /// matches, the element is skipped, which also covers stray children of ReadMathObject.
    /// </summary>
    private static void ReadObjectProperties(IPageBuilder builder, MathNode node, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        if (node.GetObjectType() == MathObjectType.Accent && reader.GetLocalName() == StringTable2.Lookup(-2076273865))
        {
            ReadAccentProperties(builder, (AccentObject)node, control);
        }
        else
        {
            if (node.GetObjectType() == MathObjectType.Bar && reader.GetLocalName() == StringTable2.Lookup(-2076273885))
            {
                ReadBarProperties(builder, (MathBarNode)node, control);
            }
            else
            {
                if (node.GetObjectType() == MathObjectType.BorderBox && reader.GetLocalName() == StringTable2.Lookup(-2076273825))
                {
                    ReadBorderBoxProperties(builder, (BorderBoxFlags)node, control);
                }
                else
                {
                    if (node.GetObjectType() == MathObjectType.Box && reader.GetLocalName() == StringTable2.Lookup(-2076273843))
                    {
                        ReadBoxProperties(builder, (MathBoxNode)node, control);
                    }
                    else
                    {
                        if (node.GetObjectType() == MathObjectType.Delimiter && reader.GetLocalName() == StringTable2.Lookup(-2076273799))
                        {
                            ReadDelimiterProperties(builder, (DelimiterInfo)node, control);
                        }
                        else
                        {
                            if (node.GetObjectType() == MathObjectType.Array && reader.GetLocalName() == StringTable2.Lookup(-2076273801))
                            {
                                ReadArrayProperties(builder, (MathArray)node, control);
                            }
                            else
                            {
                                if (node.GetObjectType() == MathObjectType.GroupCharacter && reader.GetLocalName() == StringTable2.Lookup(-2076273823))
                                {
                                    ReadGroupCharacterProperties(builder, (GroupCharacterMath)node, control);
                                }
                                else
                                {
                                    if (node.GetObjectType() == MathObjectType.Phantom && reader.GetLocalName() == StringTable2.Lookup(-2076273776))
                                    {
                                        ReadPhantomProperties(builder, (MathGroupProps)node, control);
                                    }
                                    else
                                    {
                                        reader.SkipToEnd();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens a FractionMatcher, then reads its properties and two content children. The denominator
    /// and numerator are each read as their own MathObjectAdapter through ReadMathContent. The
    /// order in which they appear in the input is the order in which they are added to the builder.
    /// </summary>
    private static void ReadFraction(IPageBuilder builder)
    {
        FractionMatcher fraction = new FractionMatcher();
        IValidatable control = builder.Get();
        builder.Add(fraction, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076887042)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273790))
            {
                ReadFractionProperties(builder, fraction, control);
                continue;
            }

            if (name == StringTable2.Lookup(-2076273736))
            {
                ReadMathContent(builder, new MathObjectAdapter(MathObjectType.Denominator), StringTable2.Lookup(-2076273736));
                continue;
            }

            if (name == StringTable2.Lookup(-2076407336))
            {
                ReadMathContent(builder, new MathObjectAdapter(MathObjectType.Numerator), StringTable2.Lookup(-2076407336));
                continue;
            }

            reader.SkipToEnd();
        }

        builder.Add();
    }

    /// <summary>
    /// Reads the fraction's properties. The value of the child named by lookup -2076907344 is
    /// parsed with ParseTextDirection and stored through SetFraction. The control element goes to
    /// builder.Add(control), and everything else is skipped.
    /// </summary>
    private static void ReadFractionProperties(IPageBuilder builder, FractionMatcher fraction, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273790)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076907344))
            {
                fraction.SetFraction(EnumStringConverter.ParseTextDirection(reader.ReadValueString()));
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Opens a MathFunctionApplyProps node. Its properties element is handled only for the control
    /// child, its function-name child is read as a FunctionName adapter, and its argument children
    /// are read through ReadArgument.
    /// </summary>
    private static void ReadFunction(IPageBuilder builder)
    {
        MathFunctionApplyProps function = new MathFunctionApplyProps();
        IValidatable control = builder.Get();
        builder.Add(function, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076311600)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273738))
            {
                // Nothing is read from the function's properties except the control element, so
                // the node itself is never changed here.
                ReadPropertiesWithControl(builder, control, StringTable2.Lookup(-2076273738));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273759))
            {
                ReadMathContent(builder, new MathObjectAdapter(MathObjectType.FunctionName), StringTable2.Lookup(-2076273759));
                continue;
            }

            if (name == StringTable2.Lookup(-2076887098))
            {
                ReadArgument(builder);
                continue;
            }

            reader.SkipToEnd();
        }

        builder.Add();
    }

    /// <summary>
    /// Shared reader for two limit-style objects. The limit child is read as a Limit adapter,
    /// arguments go through ReadArgument, and two different properties element names are both
    /// consumed only for the control element.
    /// </summary>
    private static void ReadLimitObject(IPageBuilder builder, MathNode node, string endName)
    {
        IValidatable control = builder.Get();
        builder.Add(node, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(endName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076317413))
            {
                ReadMathContent(builder, new MathObjectAdapter(MathObjectType.Limit), StringTable2.Lookup(-2076317413));
                continue;
            }

            if (name == StringTable2.Lookup(-2076887098))
            {
                ReadArgument(builder);
                continue;
            }

            if (name == StringTable2.Lookup(-2076273699))
            {
                ReadPropertiesWithControl(builder, control, StringTable2.Lookup(-2076273699));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273714))
            {
                ReadPropertiesWithControl(builder, control, StringTable2.Lookup(-2076273714));
                continue;
            }

            reader.SkipToEnd();
        }

        builder.Add();
    }

    /// <summary>
    /// Opens a MathMatrixNode and reads its rows and its properties in input order. Rows and column
    /// properties both write to the list returned by matrix.GetColumnAlignments(), so what that
    /// list holds depends on which of them comes first in the input.
    /// </summary>
    private static void ReadMatrix(IPageBuilder builder)
    {
        MathMatrixNode matrix = new MathMatrixNode();
        IValidatable control = builder.Get();
        builder.Add(matrix, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076887530)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076908783))
            {
                // Each row is passed the matrix's column alignment list so it can extend the list
                // when the row has more cells than the list has entries.
                ReadMatrixRow(builder, matrix.GetColumnAlignments());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273665))
            {
                ReadMatrixProperties(builder, matrix, control);
                continue;
            }

            reader.SkipToEnd();
        }

        builder.Add();
    }

    /// <summary>
    /// Adds a row node, reads its cells, then closes the row with builder.Add(). Argument children
    /// are read as cells, and every child counts toward cellCount, including skipped ones.
    /// </summary>
    private static void ReadMatrixRow(IPageBuilder builder, TokenList columns)
    {
        builder.Add(new MatrixRowNode());
        ReaderBase2 reader = builder.Complete();
        int cellCount = 0;
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076908783)))
        {
            // The counter is incremented before the name check, so a skipped non-argument child
            // also counts as a cell when the list is padded below.
            cellCount++;
            if (reader.GetLocalName() == StringTable2.Lookup(-2076887098))
            {
                ReadArgument(builder);
            }
            else {
        reader.SkipToEnd(); }
        }

        // Pads the column list with default AlignmentState copies up to the row's cell count. For
        // example, a list of 2 entries and a row with 3 children gets 3 - 2 = 1 more entry. A row
        // with fewer or equal cells leaves the list unchanged.
        if (cellCount > columns.CountItems())
        {
            columns.AddCopies(new AlignmentState(), (cellCount - columns.CountItems()));
        }

        builder.Add();
    }

    /// <summary>
    /// Reads the matrix properties one child at a time. Justification, gaps, spacing values and
    /// their rules, and the placeholder toggle are copied onto the matrix, and the column
    /// definitions are added to the shared alignment list. Every recognised child has a continue,
    /// so repeated children simply override earlier values.
    /// </summary>
    private static void ReadMatrixProperties(IPageBuilder builder, MathMatrixNode matrix, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273665)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273675))
            {
                // Justification parsing needs the writer's parse state as well as the raw value
                // string.
                matrix.SetBaseJustification(ReadJustification(reader, builder.Create().GetParseState()));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273696))
            {
                matrix.SetColumnGap(reader.ReadIntValue());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274120))
            {
                matrix.SetColumnGapRule(ReadSpacingRule(reader));
                continue;
            }

            if (name == StringTable2.Lookup(-2076274146))
            {
                matrix.SetColumnSpacing(reader.ReadIntValue());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274156))
            {
                // Column definitions are added to the same list that ReadMatrixRow pads, so rows
                // read after this call see the defined columns first.
                ReadMatrixColumns(builder, matrix.GetColumnAlignments());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274134))
            {
                matrix.SetHidePlaceholders(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274174))
            {
                matrix.SetRowSpacing(reader.ReadIntValue());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274140))
            {
                matrix.SetRowSpacingRule(ReadSpacingRule(reader));
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Walks the columns container, hands each column element to ReadMatrixColumn and skips
    /// everything else.
    /// </summary>
    private static void ReadMatrixColumns(IPageBuilder builder, TokenList columns)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076274156)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076274090))
            {
                ReadMatrixColumn(builder, columns);
            }
            else {
        reader.SkipToEnd(); }
        }
    }

    /// <summary>
    /// A column element holds one properties child. Only that child is read, and it adds the
    /// column's alignment entries to the list.
    /// </summary>
    private static void ReadMatrixColumn(IPageBuilder builder, TokenList columns)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076274090)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076274099))
            {
                ReadMatrixColumnProperties(builder, columns);
            }
            else {
        reader.SkipToEnd(); }
        }
    }

    /// <summary>
    /// Builds one AlignmentState and adds it count times. A column definition can stand for several
    /// identical columns.
    /// </summary>
    private static void ReadMatrixColumnProperties(IPageBuilder builder, TokenList columns)
    {
        // The count defaults to 1 so that a properties element without a count child still adds
        // exactly one column.
        int count = 1;
        AlignmentState alignment = new AlignmentState();
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076274099)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076872715))
            {
                count = ReadColumnCount(reader);
                continue;
            }

            if (name == StringTable2.Lookup(-2076274054))
            {
                alignment.SetAlignment(WordEnumMappings.ParseHorizontalAlignment(reader.ReadValueString()));
                continue;
            }

            reader.SkipToEnd();
        }

        // Runs once after the loop, so the alignment added is the last one read. For example, a
        // count child of 3 adds three copies of that alignment.
        columns.AddCopies(alignment, count);
    }

    /// <summary>
    /// Opens a MathScriptNode. Its properties, lower and upper content parts and argument are read
    /// in input order, and the two parts become SubscriptPart and SuperscriptPart adapters.
    /// </summary>
    private static void ReadNary(IPageBuilder builder)
    {
        MathScriptNode nary = new MathScriptNode();
        IValidatable control = builder.Get();
        builder.Add(nary, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076274478)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076274057))
            {
                ReadNaryProperties(builder, nary, control);
                continue;
            }

            if (name == StringTable2.Lookup(-2076358169))
            {
                ReadMathContent(builder, new MathObjectAdapter(MathObjectType.SubscriptPart), StringTable2.Lookup(-2076358169));
                continue;
            }

            if (name == StringTable2.Lookup(-2076431338))
            {
                ReadMathContent(builder, new MathObjectAdapter(MathObjectType.SuperscriptPart), StringTable2.Lookup(-2076431338));
                continue;
            }

            if (name == StringTable2.Lookup(-2076887098))
            {
                ReadArgument(builder);
                continue;
            }

            reader.SkipToEnd();
        }

        builder.Add();
    }

    /// <summary>
    /// Copies the properties onto the node: the character (through ReadCharacter), the grow toggle,
    /// the limit location, and toggles that hide the subscript and superscript parts. The control
    /// child goes to builder.Add(control), and anything else is skipped.
    /// </summary>
    private static void ReadNaryProperties(IPageBuilder builder, MathScriptNode nary, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076274057)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076274078))
            {
                // ReadCharacter is called without the accent flag here, so EncodeText changes the
                // default encoding only when the writer has none yet.
                nary.SetCharacter(ReadCharacter(builder));
                continue;
            }

            if (name == StringTable2.Lookup(-2076315007))
            {
                nary.SetGrow(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274024))
            {
                // The limit location is parsed with ParseNumeralForm, and its result is passed
                // straight to SetLimitLocation.
                nary.SetLimitLocation(EnumStringConverter.ParseNumeralForm(reader.ReadValueString()));
                continue;
            }

            if (name == StringTable2.Lookup(-2076274037))
            {
                nary.SetSubscriptHidden(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274043))
            {
                nary.SetSuperscriptHidden(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Opens a MathRadicalNode. Its argument goes through ReadArgument, its degree is read as a
    /// Degree adapter, and its properties go to ReadRadicalProperties.
    /// </summary>
    private static void ReadRadical(IPageBuilder builder)
    {
        MathRadicalNode radical = new MathRadicalNode();
        IValidatable control = builder.Get();
        builder.Add(radical, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076907123)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076887098))
            {
                ReadArgument(builder);
                continue;
            }

            if (name == StringTable2.Lookup(-2076907113))
            {
                ReadMathContent(builder, new MathObjectAdapter(MathObjectType.Degree), StringTable2.Lookup(-2076907113));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273993))
            {
                ReadRadicalProperties(builder, radical, control);
                continue;
            }

            reader.SkipToEnd();
        }

        builder.Add();
    }

    /// <summary>
    /// Only the degree-hidden toggle and the control element are read from the radical's
    /// properties. Other children are skipped.
    /// </summary>
    private static void ReadRadicalProperties(IPageBuilder builder, MathRadicalNode radical, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273993)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076274013))
            {
                radical.SetDegreeHidden(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Shared reader for four script-style objects. The node's MathObjectType decides which content
    /// parts are read and which are skipped. Three properties element names are consumed only for
    /// the control element, and the fourth is read in full only for a SubSuperscript node.
    /// </summary>
    private static void ReadScriptObject(IPageBuilder builder, MathNode node, string endName)
    {
        IValidatable control = builder.Get();
        builder.Add(node, control);
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(endName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273955))
            {
                ReadPropertiesWithControl(builder, control, StringTable2.Lookup(-2076273955));
                continue;
            }

            // This properties element carries data only for SubSuperscript nodes, and they are
            // cast to SubSuperscriptMatcher. For any other node type it is skipped, so its
            // contents are ignored.
            if (name == StringTable2.Lookup(-2076273930))
            {
                if (node.GetObjectType() == MathObjectType.SubSuperscript)
                {
                    ReadSubSuperscriptProperties(builder, (SubSuperscriptMatcher)node, control);
                }
                else {
        reader.SkipToEnd(); }
                continue;
            }

            if (name == StringTable2.Lookup(-2076273925))
            {
                ReadPropertiesWithControl(builder, control, StringTable2.Lookup(-2076273925));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273976))
            {
                ReadPropertiesWithControl(builder, control, StringTable2.Lookup(-2076273976));
                continue;
            }

            // The superscript-part child is skipped when the node is a Subscript. Every other
            // script node reads it as a SuperscriptPart adapter.
            if (name == StringTable2.Lookup(-2076431338))
            {
                if (node.GetObjectType() == MathObjectType.Subscript)
                {
                    reader.SkipToEnd();
                }
                else
                {
                    ReadMathContent(builder, new MathObjectAdapter(MathObjectType.SuperscriptPart), StringTable2.Lookup(-2076431338));
                }

                continue;
            }

            // Mirror of the previous branch: the subscript-part child is skipped for a Superscript
            // node and read as a SubscriptPart adapter otherwise.
            if (name == StringTable2.Lookup(-2076358169))
            {
                if (node.GetObjectType() == MathObjectType.Superscript)
                {
                    reader.SkipToEnd();
                }
                else
                {
                    ReadMathContent(builder, new MathObjectAdapter(MathObjectType.SubscriptPart), StringTable2.Lookup(-2076358169));
                }

                continue;
            }

            if (name == StringTable2.Lookup(-2076887098))
            {
                ReadArgument(builder);
                continue;
            }

            reader.SkipToEnd();
        }

        builder.Add();
    }

    /// <summary>
    /// Reads a single toggle into SetFlag, plus the control element. All other children are
    /// skipped.
    /// </summary>
    private static void ReadSubSuperscriptProperties(IPageBuilder builder, SubSuperscriptMatcher script, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273930)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273946))
            {
                script.SetFlag(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Reads a spacing value for the enclosing node. Only the child named by lookup -2076273391 is
    /// used, and if it occurs more than once, the last one wins.
    /// </summary>
    private static void ReadArgumentProperties(IPageBuilder builder, MathNode node)
    {
        // Starts at 0, and a value of 0 is never applied. An element with no spacing child, or
        // with an explicit 0, leaves the node unchanged.
        int spacing = 0;
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076274522)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076273391))
            {
                spacing = reader.ReadIntValue();
            }
            else {
        reader.SkipToEnd(); }
        }

        // The node is changed only when it is a MathObjectAdapter. The merged-content path in
        // ReadMathContent can pass other node types, and for those the spacing value is dropped.
        if (spacing != 0 && node is MathObjectAdapter)
        {
            ((MathObjectAdapter)node).Spacing(spacing);
        }
    }

    /// <summary>
    /// Generic properties reader for elements in which only the control child matters. It walks to
    /// endName and skips everything else, so no value is stored on any node.
    /// </summary>
    private static void ReadPropertiesWithControl(IPageBuilder builder, IValidatable control, string endName)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(endName))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Reads the accent's character. It is the only caller that passes isAccent as true to
    /// ReadCharacter, which lets EncodeText replace an existing default encoding when the converted
    /// text starts with an accent character.
    /// </summary>
    private static void ReadAccentProperties(IPageBuilder builder, AccentObject accent, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273865)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076274078))
            {
                accent.SetCharacter(ReadCharacter(builder, true));
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Reads the bar's position through ReadVerticalPosition, plus the control element. Anything
    /// else is skipped.
    /// </summary>
    private static void ReadBarProperties(IPageBuilder builder, MathBarNode bar, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273885)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076769932))
            {
                bar.SetPosition(ReadVerticalPosition(reader));
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Copies eight border toggles onto the border box. The control element goes to
    /// builder.Add(control), and other children are skipped. Each toggle is set only when its
    /// element is present.
    /// </summary>
    private static void ReadBorderBoxProperties(IPageBuilder builder, BorderBoxFlags borderBox, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273825)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273290))
            {
                borderBox.SetInsideHorizontal(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273395))
            {
                borderBox.SetLeftBorder(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273345))
            {
                borderBox.SetTopBorder(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273367))
            {
                borderBox.SetInsideVertical(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273317))
            {
                borderBox.SetDiagonalDown(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273338))
            {
                borderBox.SetBottomBorder(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273323))
            {
                borderBox.SetRightBorder(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273307))
            {
                borderBox.SetDiagonalUp(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Copies the box settings: toggles, a break spec built by ReadBreak from an attribute, and the
    /// control element. Unknown children are skipped.
    /// </summary>
    private static void ReadBoxProperties(IPageBuilder builder, MathBoxNode box, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273843)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076406736))
            {
                box.SetOperatorEmulator(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076406726))
            {
                // ReadBreak reads an attribute of the current element, not its value, so it works
                // on the element where the reader stands.
                box.SetBreak(ReadBreak(reader));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273260))
            {
                box.SetNoBreak(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273279))
            {
                box.SetDifferential(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273229))
            {
                box.SetAlignment(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Reads the begin, separator and end characters through ReadCharacter, plus the grow toggle,
    /// the shape and the control element. Each character that is longer than one char goes through
    /// EncodeText before its first char is kept.
    /// </summary>
    private static void ReadDelimiterProperties(IPageBuilder builder, DelimiterInfo delimiter, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273799)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273233))
            {
                delimiter.SetBeginCharacter(ReadCharacter(builder));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273190))
            {
                delimiter.SetSeparatorCharacter(ReadCharacter(builder));
                continue;
            }

            if (name == StringTable2.Lookup(-2076315007))
            {
                delimiter.SetGrow(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273195))
            {
                delimiter.SetEndCharacter(ReadCharacter(builder));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273216))
            {
                delimiter.SetShape(EnumStringConverter.ParseFrameWrap(reader.ReadValueString()));
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Copies the array properties: justification (using the writer's parse state), two
    /// distribution toggles, row spacing and its rule, and the control element.
    /// </summary>
    private static void ReadArrayProperties(IPageBuilder builder, MathArray array, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273801)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273675))
            {
                array.SetBaseJustification(ReadJustification(reader, builder.Create().GetParseState()));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273154))
            {
                array.SetMaxDistribution(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273176))
            {
                array.SetObjectDistribution(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274174))
            {
                array.SetRowSpacing(reader.ReadIntValue());
                continue;
            }

            if (name == StringTable2.Lookup(-2076274140))
            {
                array.SetRowSpacingRule(ReadSpacingRule(reader));
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Reads the group character, its position and its style. The character goes through
    /// ReadCharacter without the accent flag.
    /// </summary>
    private static void ReadGroupCharacterProperties(IPageBuilder builder, GroupCharacterMath groupCharacter, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273823)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076274078))
            {
                groupCharacter.GroupCharacter(ReadCharacter(builder));
                continue;
            }

            if (name == StringTable2.Lookup(-2076769932))
            {
                groupCharacter.Position(ReadVerticalPosition(reader));
                continue;
            }

            if (name == StringTable2.Lookup(-2076273638))
            {
                groupCharacter.Style(EnumStringConverter.ParseDocumentViewType(reader.ReadValueString()));
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Copies five toggles onto the phantom node, plus the control element. Children that are
    /// absent leave the node's existing values untouched.
    /// </summary>
    private static void ReadPhantomProperties(IPageBuilder builder, MathGroupProps phantom, IValidatable control)
    {
        ReaderBase2 reader = builder.Complete();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076273776)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076718425))
            {
                phantom.SetShow(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273643))
            {
                phantom.SetZeroWidth(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273664))
            {
                phantom.SetZeroAscent(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273614))
            {
                phantom.SetZeroDescent(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076273629))
            {
                phantom.SetTransparent(reader.ReadToggle());
                continue;
            }

            if (name == StringTable2.Lookup(-2076316809))
            {
                builder.Add(control);
                continue;
            }

            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Builds a MathCharacterSpec from one attribute of the current element. A value that
    /// StringHelper.IsValid rejects, including a missing attribute read as null, gives an align-at
    /// value of 0.
    /// </summary>
    internal static MathCharacterSpec ReadBreak(ReaderBase2 reader)
    {
        MathCharacterSpec result = new MathCharacterSpec();
        string value = reader.GetAttribute(StringTable2.Lookup(-2076273571), null);
        // Only a valid string is parsed. For example, "3" gives SetAlignAt(3), and a missing
        // attribute gives SetAlignAt(0).
        result.SetAlignAt((StringHelper.IsValid(value) ? NumberFormatter3.ParseInt(value) : 0));
        return result;
    }

    /// <summary>
    /// Clamps the column count to the range 1 to 255. For example, 0 or -4 gives 1, 12 stays 12,
    /// and 300 gives 255.
    /// </summary>
    private static int ReadColumnCount(ReaderBase2 reader)
    {
        int count = reader.ReadIntValue();
        if (count >= 1)
        {
            if (count <= 255)
            {
                return count;
            }

            return 255;
        }

        return 1;
    }

    /// <summary>
    /// Parses the current element's value into a VerticalAlignment2. Both bar and group-character
    /// properties use this.
    /// </summary>
    private static VerticalAlignment2 ReadVerticalPosition(ReaderBase2 reader)
    {
        return EnumStringConverter.ParseContentControlLock(reader.ReadValueString());
    }

    /// <summary>
    /// Maps the integer rule to MathSpacingKind. Values 0 to 4 are cast directly, values above 4
    /// become Multiple, and negative values become Single. For example, 3 gives (MathSpacingKind)3,
    /// 9 gives Multiple and -1 gives Single.
    /// </summary>
    private static MathSpacingKind ReadSpacingRule(ReaderBase2 reader)
    {
        int value = reader.ReadIntValue();
        if (value >= 0)
        {
            if (value <= 4)
            {
                return (MathSpacingKind)value;
            }

            return MathSpacingKind.Multiple;
        }

        return MathSpacingKind.Single;
    }

    /// <summary>
    /// Parses the value string with the writer's parse state, so the same string can give different
    /// results depending on that state.
    /// </summary>
    private static MathSymbolSpec ReadJustification(ReaderBase2 reader, ParseState3 state)
    {
        return EnumStringConverter.ParseVerticalPosition(reader.ReadValueString(), state);
    }

    /// <summary>
    /// Non-accent overload. The encoding it finds replaces the writer's default only when no
    /// default is set yet.
    /// </summary>
    private static char ReadCharacter(IPageBuilder builder)
    {
        return ReadCharacter(builder, false);
    }

    /// <summary>
    /// Reads the element's value as a single character. A value longer than one char is first run
    /// through EncodeText, and the first char of the result is returned. An empty value gives
    /// '\x0000'.
    /// </summary>
    private static char ReadCharacter(IPageBuilder builder, bool isAccent)
    {
        string text = builder.Complete().ReadValueString();
        // Single-character values bypass EncodeText, so they never touch the writer's default
        // encoding.
        if (text.Length > 1)
        {
            text = EncodeText(text, isAccent, builder.Create());
        }

        if (text.Length > 0)
        {
            return text[0];
        }

        // An empty value string, or a converted string that came back empty, yields the NUL
        // character rather than throwing.
        return '\x0000';
    }

    /// <summary>
    /// Called only for its side effect: EncodeText may set the writer's default encoding, and the
    /// converted string is discarded.
    /// </summary>
    private static void DetectEncoding(string text, DocumentWriter3 writer)
    {
        // Texts shorter than two characters are ignored, which matches the length check in
        // ReadCharacter.
        if (text.Length < 2)
        {
            return;
        }

        EncodeText(text, false, writer);
    }

    /// <summary>
    /// Tries the code pages in order and returns the first conversion that TryConvert accepts and
    /// that is not empty. The writer's default encoding is set from that code page when it has
    /// none, or when isAccent is true and the result starts with an accent character.
    /// </summary>
    private static string EncodeText(string text, bool isAccent, DocumentWriter3 writer)
    {
        List<int> codePages = new List<int>();
        // Ten code pages are tried in this order unless MoveToFront promotes one of them.
        codePages.AddRange(new[] { 1252, 1250, 1251, 1253, 1254, 1255, 1256, 1257, 1258, 874 });
        // We stick the UTF8 charSet at the front of the list, as it's always going to be the best
        // choice.
        MoveToFront(codePages, System.Text.Encoding.UTF8.CodePage);
        // If the current document has a default char set put that in first in the list.
        if (writer.GetDefaultEncoding() != null)
        {
            // If the writer's default code page is in the list, it is tried first. For example, a
            // default of 1251 reorders the list to 1251, 1252, 1250, 1253 and so on.
            MoveToFront(codePages, writer.GetDefaultEncoding().CodePage);
        }

        // Stops at the first code page that gives a non-empty result, so earlier entries take
        // priority over later ones.
        foreach (int codePage in codePages)
        {
            string converted = TryConvert(text, codePage);
            if (!(string.IsNullOrEmpty(converted)))
            {
                // If the document has no format character set set it from the first valid format.
                // If it has but we don't encode correctly for that, we should be exporting as
                // unicode encoding.
                if (writer.GetDefaultEncoding() == null || (isAccent && StartsWithAccent(converted)))
                {
                    // The encoding set here comes from the code page that succeeded, so later
                    // calls try that code page first.
                    writer.SetDefaultEncoding(System.Text.Encoding.GetEncoding(codePage));
                }

                // If every code page fails, the text is returned unchanged after the loop, and the
                // writer's encoding is left as it was.
                return converted;
            }
        }

        // We failed to encode this string with any charset.
        return text;
    }

    /// <summary>
    /// If the specified codePage exists in the list move it to the top so we will try this encoding
    /// first.
    /// </summary>
    private static void MoveToFront(List<int> codePages, int codePage)
    {
        // IndexOf returns -1 when the code page is absent, so the check below covers both an
        // absent entry and one already at index 0.
        int index = codePages.IndexOf(codePage);
        // Only an entry after the first position moves. An absent or already-first code page
        // leaves the list unchanged.
        if (index > 0)
        {
            codePages.RemoveAt(index);
            codePages.Insert(0, codePage);
        }
    }

    /// <summary>
    /// Encodes the text with the given code page and decodes the bytes with code page 65001
    /// (UTF-8), both using fallback objects that record whether they were triggered. Any exception,
    /// for example from an unknown code page, is turned into null.
    /// </summary>
    private static string TryConvert(string text, int codePage)
    {
        // This method returns null if the string can't be represented in the character set.
        try
        {
            // New fallback instances are created on every call, so the flags checked below reflect
            // only this conversion.
            EncoderFallbackAdapter newEncoderFallback = new EncoderFallbackAdapter();
            StrictDecoderFallback newDecoderFallback = new StrictDecoderFallback();

            byte[] bytes = System.Text.Encoding.GetEncoding(codePage,
                newEncoderFallback, newDecoderFallback).GetBytes(text);
            string converted = System.Text.Encoding.GetEncoding(65001,
                newEncoderFallback, newDecoderFallback).GetString(bytes);

            // The converted string is accepted only when neither fallback recorded a problem
            // during the encode or the decode.
            if (!newDecoderFallback.HasFallenBack() && !newEncoderFallback.HasPendingFallback())
            {
                return converted;
            }

            return null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The caller guarantees a non-empty string, because EncodeText calls this only after
    /// string.IsNullOrEmpty has failed. That makes text[0] valid there.
    /// </summary>
    private static bool StartsWithAccent(string text)
    {
        return text != null && AccentObject.IsAccentCharacter(text[0]);
    }
}
