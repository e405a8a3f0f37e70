/*
 * Converts MathML, given either as a string or as an XML reader already positioned on it, into an
 * OfficeMath tree in two passes. First, ReadElement, ReadChildren and ReadChild build a
 * MathMlElement tree whose children are also linked as previous/next siblings. Then
 * ProcessChildren walks that tree with MathCursor objects, creates an OfficeMath object for each
 * recognised element name and adds it to the cursor's math. Each cursor keeps a child index that
 * CreateArgument and ProcessToken read to decide which part of the parent a child becomes. Loose
 * bracket tokens become delimiters through HandleFence, and unsupported attributes, values or XML
 * errors are reported through the optional warning callback.
 */
using System;

internal sealed class MathMlImporter
{
    /// <summary>
    /// Source of the MathML nodes, read forward once during ImportRoot.
    /// </summary>
    private readonly XmlReaderWrapper reader;

    private readonly ZenbeMex.Document document;

    /// <summary>
    /// May be null; Warn checks it before each report.
    /// </summary>
    private readonly ZenbeMex.IWarningCallback warningCallback;

    /// <summary>
    /// Set once by ImportRoot; stays null when the root element is in a rejected namespace.
    /// </summary>
    private MathMlElement rootElement;

    /// <summary>
    /// Private, so instances come only from the two Import overloads, and each instance performs a
    /// single import.
    /// </summary>
    private MathMlImporter(ZenbeMex.Document document, ZenbeMex.IWarningCallback warningCallback, XmlReaderWrapper reader)
    {
        this.document = document;
        this.warningCallback = warningCallback;
        this.reader = reader;
    }

    /// <summary>
    /// Separators for the notation attribute in ApplyNotation; runs of several separators yield
    /// empty entries, which Split removes.
    /// </summary>
    private static readonly char[] WhitespaceChars = new char[] { ' ', '\t', '\r', '\n' };

    /// <summary>
    /// The string is encoded as UTF-8 bytes and read from a memory stream through a new wrapper,
    /// then imported exactly like the reader overload.
    /// </summary>
    internal static ZenbeMex.Math.OfficeMath Import(string mathMl, ZenbeMex.Document document, ZenbeMex.IWarningCallback warningCallback)
    {
        XmlReaderWrapper reader = new XmlReaderWrapper(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(mathMl)), true, true);
        return new MathMlImporter(document, warningCallback, reader).ImportRoot();
    }

    /// <summary>
    /// The reader must already sit on the MathML root element, because ReadElement reads attributes
    /// and the name from the reader's current position.
    /// </summary>
    internal static ZenbeMex.Math.OfficeMath Import(XmlReaderWrapper reader, ZenbeMex.Document document, ZenbeMex.IWarningCallback warningCallback)
    {
        return new MathMlImporter(document, warningCallback, reader).ImportRoot();
    }

    private ZenbeMex.Math.OfficeMath ImportRoot()
    {
        // The result is created before anything is read, so a rejected root still returns an empty
        // OfficeMath rather than null.
        ZenbeMex.Math.OfficeMath result = new ZenbeMex.Math.OfficeMath(this.document, new MathParagraphNode());
        this.rootElement = this.ReadElement(this.reader, null);
        if (this.rootElement == null)
        return result;
        // The top cursor has no parent and takes the root element's name, so the root's children
        // are added straight into the result.
        this.ProcessChildren(this.CreateCursor(null, result, this.rootElement.GetName()), this.rootElement);
        return result;
    }

    /// <summary>
    /// Collects the current element's attributes keyed by local name; when two attributes share a
    /// local name, only the first is kept. Each entry stores the qualified name with the value, and
    /// the *Attributes methods later compare against that qualified name.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, MathMlAttribute> ReadAttributes(XmlReaderWrapper reader)
    {
        System.Collections.Generic.Dictionary<string, MathMlAttribute> attributes
            = new System.Collections.Generic.Dictionary<string, MathMlAttribute>();
        while (reader.HasAttributes())
        {
            string localName = reader.GetLocalName();
            if (!attributes.ContainsKey(localName))
            attributes.Add(localName, new MathMlAttribute(reader.GetName(), reader.GetValue()));
        }
        
        return attributes;
    }

    private MathMlElement ReadElement(XmlReaderWrapper reader, MathMlElement parent)
    {
        System.Collections.Generic.Dictionary<string, MathMlAttribute> attributes = MathMlImporter.ReadAttributes(reader);
        // Moves the reader from the attributes back to the element, so the namespace and name read
        // next belong to the element itself.
        reader.MoveToElement();
        // An element whose namespace is non-empty and differs from the expected one is dropped
        // together with its subtree; ImportRoot then returns an empty result, and ReadChild skips
        // it. An element with no namespace is accepted.
        if (StringHelper.IsValid(reader.GetNamespaceUri()) && reader.GetNamespaceUri() != StringTable2.Lookup(-2076243819))
            return null;
        MathMlElement element = new MathMlElement(reader.GetLocalName(), attributes, parent);
        // A node with an empty qualified name, such as text content, stores its value as the
        // element's text and gets no children.
        if (reader.GetName() == string.Empty)
        element.SetText(reader.GetValue());
        else if (!reader.IsEmptyElement())
        {
            // If the XML breaks inside an element, the children read so far are kept and a
            // DataLoss warning naming the element is raised, so the import does not fail.
            try
            {
                this.ReadChildren(reader, element);
            }
            catch (System.Xml.XmlException)
            {
                this.Warn(
                    ZenbeMex.WarningType.DataLoss,
                    string.Format(StringTable2.Lookup(-2076250637), element.GetName()));
            }
        }

        return element;
    }

    /// <summary>
    /// Advances to each next element or end tag inside the element. Empty elements with the same
    /// name as the parent are consumed and skipped, the loop stops at the parent's own end tag, and
    /// every other node becomes a child through ReadChild.
    /// </summary>
    private void ReadChildren(XmlReaderWrapper reader, MathMlElement element)
    {
        while (reader.ReadUntilElement(element.GetName(), MatchMode.AnyElement))
        {
            while (reader.IsEmptyElement() && element.GetName() == reader.GetName())
                reader.ReadElementValue();
            if (reader.IsEndElement(element.GetName()))
                break;
            this.ReadChild(reader, element);
        }
    }

    /// <summary>
    /// Appends a child and keeps the sibling chain doubly linked: the former last child gets the
    /// new one as its next, and the new one points back to it. Rejected (null) children are never
    /// linked, so the chain holds only accepted elements. IsFenceOperator and its helpers depend on
    /// these links.
    /// </summary>
    private void ReadChild(XmlReaderWrapper reader, MathMlElement parent)
    {
        MathMlElement child = this.ReadElement(reader, parent);
        if (child == null)
        return;
        MathMlElement previous;
        if (parent.GetChildren().Count > 0)
        {
            previous = parent.GetChildren()[parent.GetChildren().Count - 1];
            previous.SetNext(child);
        }
        else
        previous = null;
        child.SetPrevious(previous);
        child.SetNext(null);
        parent.GetChildren().Add(child);
    }

    private void ProcessChildren(MathCursor cursor, MathMlElement element)
    {
        // Carried across siblings: script-type elements set it, and the next argument element
        // passes it to CreateArgument and then resets it, so one layout applies to at most one
        // argument.
        ScriptLayoutKind layout = ScriptLayoutKind.Undefined;
        foreach (MathMlElement child in element.GetChildren())
        {
            string name = child.GetName();
            ZenbeMex.Math.OfficeMath math = null;
            if (name != null)
            {
                // These two names are transparent. Their children are processed into a new cursor
                // over the same math, with the same element name, so the content merges into the
                // parent, and the outer cursor's index is not advanced.
                if (name == StringTable2.Lookup(-2076251094) || name == StringTable2.Lookup(-2076251099))
                {
                    this.ProcessChildren(this.CreateCursor(cursor, cursor.GetMath(), cursor.GetElementName()), child);
                }
                else if (name == StringTable2.Lookup(-2076250688))
                {
                    // For each construct the outer index is advanced before the object is built.
                    // The child cursor later reads this position through its parent to decide, for
                    // example, numerator versus denominator.
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = this.CreateTable();
                }
                else if (name == StringTable2.Lookup(-2076251444))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = new ZenbeMex.Math.OfficeMath(this.document, MathMlImporter.CreateUnderNode(child));
                }
                else if (name == StringTable2.Lookup(-2076250725))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = new ZenbeMex.Math.OfficeMath(this.document, new DelimiterInfo());
                    this.ApplyFencedAttributes(math, child);
                }
                else if (name == StringTable2.Lookup(-2076250775) || name == StringTable2.Lookup(-2076250745))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    // Both names build the same SubSuperscriptMatcher object; only the layout kept
                    // for a later argument sibling differs (Subscript or SubscriptSuperscript).
                    layout = name == StringTable2.Lookup(-2076250775) ? ScriptLayoutKind.Subscript : ScriptLayoutKind.SubscriptSuperscript;
                    math = new ZenbeMex.Math.OfficeMath(this.document, new SubSuperscriptMatcher());
                }
                else if (name == StringTable2.Lookup(-2076250731))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = new ZenbeMex.Math.OfficeMath(this.document, new MathGroupProps());
                    this.ApplyGroupAttributes(math, child);
                }
                else if (name == StringTable2.Lookup(-2076250698))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = new ZenbeMex.Math.OfficeMath(this.document, new FractionMatcher());
                    MathMlImporter.ApplyFractionAttributes(math, child);
                }
                else if (name == StringTable2.Lookup(-2076251440))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = new ZenbeMex.Math.OfficeMath(this.document, MathMlImporter.CreateOverNode(child));
                }
                else if (name == StringTable2.Lookup(-2076250842))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = new ZenbeMex.Math.OfficeMath(this.document, new MathRadicalNode());
                }
                else if (name == StringTable2.Lookup(-2076250718))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = this.CreateSquareRoot();
                }
                else if (name == StringTable2.Lookup(-2076244754))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    this.ProcessText(cursor, child);
                }
                else if (name == StringTable2.Lookup(-2076250677))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    layout = ScriptLayoutKind.SubscriptSuperscript;
                    // Besides building the object, this sets the layout to SubscriptSuperscript
                    // for a following argument sibling.
                    math = new ZenbeMex.Math.OfficeMath(this.document, new MathNumeratorNode());
                }
                else if (name == StringTable2.Lookup(-2076250658))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math = new ZenbeMex.Math.OfficeMath(this.document, new MathBarProps());
                }
                else if (name == StringTable2.Lookup(-2076250810))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    // If the cursor holds a pending argument, this element's children are poured
                    // into it and no new node is added, which is why the loop continues here.
                    ZenbeMex.Math.OfficeMath pending = cursor.GetPendingArgument();
                    if (pending != null)
                    {
                        this.ProcessChildren(this.CreateCursor(cursor, pending, name), child);
                        continue;
                    }
                    // CreateArgument may return null after handling the children itself, in which
                    // case the generic step below adds nothing.
                    math = this.CreateArgument(cursor, layout, child);
                    layout = ScriptLayoutKind.Undefined;
                }
                else if (name == StringTable2.Lookup(-2076251393))
                {
                    // Rows and cells do not advance the index; the cursor is told a row or cell
                    // starts after the node is created.
                    math = new ZenbeMex.Math.OfficeMath(this.document, new MatrixRowNode());
                    cursor.BeginRow();
                }
                else if (name == StringTable2.Lookup(-2076250765))
                {
                    math = new ZenbeMex.Math.OfficeMath(
                        this.document,
                        new MathObjectAdapter(ZenbeMex.Math.MathObjectType.Argument));
                    cursor.BeginCell();
                }
                else if (name == StringTable2.Lookup(-2076244744)
                    || name == StringTable2.Lookup(-2076244745)
                    || name == StringTable2.Lookup(-2076908745))
                {
                    // Of the three token names, IsFenceOperator accepts only one as a bracket.
                    // When HandleFence returns a cursor, the remaining siblings of this loop go
                    // into that cursor until a closing bracket hands back an outer one. A null
                    // result keeps the current cursor.
                    if (MathMlImporter.IsFenceOperator(cursor, child))
                    {
                        MathCursor fenceCursor = this.HandleFence(cursor, child);
                        if (fenceCursor != null)
                        cursor = fenceCursor;
                    }
                    else
                    {
                        cursor.SetIndex(cursor.GetIndex() + 1);
                        this.ProcessToken(cursor, child);
                    }
                }
                else if (name == StringTable2.Lookup(-2076250798))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    // ProcessMultiscripts builds and adds its own node, so the generic add below
                    // is skipped.
                    this.ProcessMultiscripts(cursor, child);
                    continue;
                }
                else if (name == StringTable2.Lookup(-2076251051))
                {
                    // The prescripts marker creates no node; it switches the loop to the cursor
                    // registered by ProcessMultiscripts, so the later siblings become prescripts.
                    cursor = cursor.GetPrescriptsCursor();
                    cursor.BeginPrescripts();
                }
                else if (name == StringTable2.Lookup(-2076251013))
                {
                    cursor.SetIndex(cursor.GetIndex() + 1);
                    math
                        = new ZenbeMex.Math.OfficeMath(
                            this.document,
                            new BorderBoxFlags());
                    this.ApplyEncloseAttributes(math, child);
                }
            }

            // Generic step: the element's children fill a new cursor for the math first, and only
            // then is the math added, unless that cursor was discarded. ProcessToken discards it
            // when its only character was moved into an accent or group-character property.
            if (math != null)
            {
                MathCursor childCursor = this.CreateCursor(cursor, math, name);
                this.ProcessChildren(childCursor, child);
                if (!childCursor.IsDiscarded())
                cursor.AddNode(math, name);
            }
        }
    }

    /// <summary>
    /// A token counts as a bracket only if it uses the one checked name, fences are not disabled on
    /// the cursor, and its text is a single opening or closing character. An opening bracket also
    /// needs a following sibling and a closing bracket a preceding one. Neither may be half of an
    /// adjacent pair, and an opening bracket whose match appears only nested inside a sibling stays
    /// a plain token.
    /// </summary>
    private static bool IsFenceOperator(MathCursor cursor, MathMlElement element)
    {
        if (element.GetName() != StringTable2.Lookup(-2076244745))
        return false;
        if (cursor.IsFenceDisabled())
        return false;
        char value = BracketMatcher.ReadSingleChar(element);
        if (!BracketMatcher.IsOpening(value) && !BracketMatcher.IsClosing(value))
        return false;
        return (!BracketMatcher.IsOpening(value) || element.GetNext() != null) && (!BracketMatcher.IsClosing(value) || element.GetPrevious() != null)
            && !MathMlImporter.StartsEmptyPair(element) && !MathMlImporter.EndsEmptyPair(element)
            && (!BracketMatcher.IsOpening(value) || !MathMlImporter.ClosesOnlyInsideSibling(element, value));
    }

    /// <summary>
    /// An opening bracket adds a delimiter that has an opening character and no closing one, and
    /// returns a cursor over it whose parent is the current cursor. A closing bracket walks outward
    /// through the delimiter cursors; the first one with a matching open delimiter receives the
    /// closing character, and its parent cursor is returned so later siblings continue outside the
    /// brackets.
    /// </summary>
    private MathCursor HandleFence(MathCursor cursor, MathMlElement element)
    {
        char value = BracketMatcher.ReadSingleChar(element);
        if (BracketMatcher.IsOpening(value))
        {
            ZenbeMex.Math.OfficeMath opening
                = MathMlImporter.CreateDelimiter(this.document, value, '\0');
            cursor.AddNode(opening, StringTable2.Lookup(-2076244745));
            return new MathCursor(opening, cursor.GetElementName(), cursor, this.document, this.warningCallback);
        }

        if (!BracketMatcher.IsClosing(value))
        return null;
        MathCursor current = cursor;
        // The walk stops at the first cursor whose math is not a Delimiter, leaving current there
        // when no match was found.
        for (; current.GetMath().MathObjectType == ZenbeMex.Math.MathObjectType.Delimiter;
        current = current.GetParent())
        {
            DelimiterInfo delimiterInfo = current.FindOpenDelimiter(value);
            if (delimiterInfo != null)
            {
                delimiterInfo.SetClosingChar(value);
                return current.GetParent();
            }
        }

        // With no matching opener and no permission to wrap, the bracket is added as an ordinary
        // token at the outer level, with that cursor's index advanced.
        if (!current.CanWrapDelimiter())
        {
            current.SetIndex(current.GetIndex() + 1);
            this.ProcessToken(current, element);
            return null;
        }

        // Otherwise a delimiter with only a closing character is built, and the nodes before it in
        // current are wrapped inside it.
        ZenbeMex.Math.OfficeMath delimiter = MathMlImporter.CreateDelimiter(this.document, '\0', value);
        if (cursor.GetMath().MathObjectType == ZenbeMex.Math.MathObjectType.Delimiter)
        {
            current.WrapPrecedingNodes(delimiter);
        }
        else
        {
            current.WrapPrecedingNodes(delimiter);
            ZenbeMex.Math.OfficeMath argument
                = (ZenbeMex.Math.OfficeMath)delimiter.FirstChild;
            // If wrapping left the delimiter's first argument without children, a run with text
            // from the string table is put into it.
            if (argument.FirstChild == null)
            {
                ZenbeMex.Run run = new ZenbeMex.Run((ZenbeMex.DocumentBase)this.document);
                run.Text = StringTable2.Lookup(-2076895500);
                argument.AppendChild<ZenbeMex.Run>(run);
            }
        }

        return null;
    }

    /// <summary>
    /// '\0' means no character on that side, and the separator is always '\0'. For example,
    /// CreateDelimiter(doc, '(', '\0') gives a delimiter that is open on the left only.
    /// </summary>
    private static ZenbeMex.Math.OfficeMath CreateDelimiter(ZenbeMex.DocumentBase doc, char opening, char closing)
    {
        DelimiterInfo delimiterInfo = new DelimiterInfo();
        delimiterInfo.SetOpeningChar(opening);
        delimiterInfo.SetClosingChar(closing);
        delimiterInfo.SetSeparatorChar('\0');
        return new ZenbeMex.Math.OfficeMath(doc, delimiterInfo);
    }

    /// <summary>
    /// Every cursor shares the importer's document and warning callback; the parent link is what
    /// HandleFence walks back along.
    /// </summary>
    private MathCursor CreateCursor(MathCursor parent, ZenbeMex.Math.OfficeMath math, string name)
    {
        return new MathCursor(math, name, parent, this.document, this.warningCallback);
    }

    /// <summary>
    /// True for an opening token directly followed by a closing token, so an adjacent pair is
    /// imported as two plain tokens rather than as an empty fence.
    /// </summary>
    private static bool StartsEmptyPair(MathMlElement element)
    {
        return BracketMatcher.IsOpeningToken(element) && element.GetNext() != null && BracketMatcher.IsClosingToken(element.GetNext());
    }

    /// <summary>
    /// Mirror of StartsEmptyPair, seen from the closing token.
    /// </summary>
    private static bool EndsEmptyPair(MathMlElement element)
    {
        return BracketMatcher.IsClosingToken(element) && element.GetPrevious() != null && BracketMatcher.IsOpeningToken(element.GetPrevious());
    }

    /// <summary>
    /// Scans the following siblings and tracks nesting of the same opening character. A closing
    /// sibling at depth 0 returns false even if found is already set. Otherwise the result is
    /// whether some non-bracket sibling holds the closing character in its subtree. Example: "(", a
    /// row containing ")" and no top-level ")" gives true, while "(", "(", ")" ends at depth 0 with
    /// found false and so gives false.
    /// </summary>
    private static bool ClosesOnlyInsideSibling(MathMlElement element, char opening)
    {
        char closing = BracketMatcher.GetMatchingClose(opening);
        int depth = 0;
        bool found = false;
        for (MathMlElement sibling = element.GetNext(); sibling != null; sibling = sibling.GetNext())
        {
            char value = BracketMatcher.ReadSingleChar(sibling);
            if (value == opening)
            {
                depth++;
            }
            else if (value == closing)
            {
                if (depth == 0)
                return false;
                depth--;
            }
            else if (!found && MathMlImporter.ContainsChar(sibling, closing))
            found = true;
        }

        return found;
    }

    /// <summary>
    /// Depth-first search: the element itself, then each child subtree, compared by ReadSingleChar.
    /// </summary>
    private static bool ContainsChar(MathMlElement element, char value)
    {
        if (BracketMatcher.ReadSingleChar(element) == value)
        return true;
        foreach (MathMlElement child in element.GetChildren())
        if (MathMlImporter.ContainsChar(child, value))
        return true;
        return false;
    }

    /// <summary>
    /// Builds one of three shapes. With both pre- and postscripts, a SubSuperscriptNodeFilter holds
    /// an Argument that wraps a SubSuperscriptMatcher. The children fill that inner matcher until
    /// the prescripts marker switches ProcessChildren to the outer cursor, registered here with its
    /// index reset to 0. Otherwise a single SubSuperscriptMatcher (no prescripts) or
    /// SubSuperscriptNodeFilter (prescripts only) receives all children.
    /// </summary>
    private void ProcessMultiscripts(MathCursor cursor, MathMlElement element)
    {
        bool hasPrescripts = MathMlImporter.HasPrescripts(element);
        ZenbeMex.Math.OfficeMath math;
        MathCursor childCursor;
        if (hasPrescripts && MathMlImporter.HasPostscripts(element))
        {
            math = new ZenbeMex.Math.OfficeMath(this.document, new SubSuperscriptNodeFilter());
            ZenbeMex.Math.OfficeMath argument
                = new ZenbeMex.Math.OfficeMath(
                    this.document,
                    new MathObjectAdapter(ZenbeMex.Math.MathObjectType.Argument));
            math.AppendChild<ZenbeMex.Math.OfficeMath>(argument);
            ZenbeMex.Math.OfficeMath scripts
                = new ZenbeMex.Math.OfficeMath(this.document, new SubSuperscriptMatcher());
            argument.AppendChild<ZenbeMex.Math.OfficeMath>(scripts);
            MathCursor outerCursor = this.CreateCursor(cursor, math, element.GetName());
            outerCursor.SetIndex(0);
            childCursor = this.CreateCursor(outerCursor, scripts, element.GetName());
            childCursor.SetPrescriptsCursor(outerCursor);
        }
        else
        {
            MathNode node;
            if (!hasPrescripts)
            node = new SubSuperscriptMatcher();
            else
            node = new SubSuperscriptNodeFilter();
            MathNode mathNode = node;
            math = new ZenbeMex.Math.OfficeMath(this.document, mathNode);
            childCursor = this.CreateCursor(cursor, math, element.GetName());
        }

        this.ProcessChildren(childCursor, element);
        if (!childCursor.IsDiscarded())
        cursor.AddNode(math, element.GetName());
    }

    private static bool HasPrescripts(MathMlElement element)
    {
        foreach (MathMlElement child in element.GetChildren())
        if (child.GetName() == StringTable2.Lookup(-2076251051))
        return true;
        return false;
    }

    /// <summary>
    /// Counts children whose name passes StringHelper.IsValid before the prescripts marker; more
    /// than one means a base plus at least one script. Example: base, sub, sup, marker gives 3 and
    /// so true; base, marker gives 1 and so false.
    /// </summary>
    private static bool HasPostscripts(MathMlElement element)
    {
        int num = 0;
        foreach (MathMlElement child in element.GetChildren())
        {
            if (child.GetName() == StringTable2.Lookup(-2076251051))
            break;
            if (StringHelper.IsValid(child.GetName()))
            ++num;
        }

        return num > 1;
    }

    /// <summary>
    /// The matrix is flagged as imported before being wrapped.
    /// </summary>
    private ZenbeMex.Math.OfficeMath CreateTable()
    {
        MathMatrixNode matrix = new MathMatrixNode();
        matrix.SetIsImported(true);
        return new ZenbeMex.Math.OfficeMath(this.document, matrix);
    }

    /// <summary>
    /// The radical gets property 15540 set and an empty Degree child before the element's own
    /// children are processed into it.
    /// </summary>
    private ZenbeMex.Math.OfficeMath CreateSquareRoot()
    {
        ZenbeMex.Math.OfficeMath radical = new ZenbeMex.Math.OfficeMath(this.document, new MathRadicalNode());
        ZenbeMex.Math.OfficeMath degree = new ZenbeMex.Math.OfficeMath(this.document, new MathObjectAdapter(ZenbeMex.Math.MathObjectType.Degree));
        radical.GetMathNode().SetProperty(15540, true);
        radical.AppendChild<ZenbeMex.Math.OfficeMath>(degree);
        return radical;
    }

    /// <summary>
    /// Whitespace is collapsed first. The owner falls back to the outer owner when the cursor has
    /// none. A single character whose owner sits at index 1 and is an Accent or GroupCharacter is
    /// stored as that object's character property (15040 or 15280) instead of as a run. An Argument
    /// cursor that gave its character away is discarded so ProcessChildren does not add it empty.
    /// </summary>
    private void ProcessToken(MathCursor cursor, MathMlElement element)
    {
        string text = MathVariantMapper.CollapseWhitespace(element.GetText());
        bool consumed = false;
        MathCursor owner = cursor.GetOwner();
        if (owner == null)
        owner = cursor.GetOuterOwner();
        if (text.Length == 1 && owner != null && owner.GetIndex() == 1)
        {
            if (owner.GetMath().GetMathNode().GetMathObjectType() == ZenbeMex.Math.MathObjectType.Accent)
            {
                owner.GetMath().GetMathNode().SetProperty(15040, text[0]);
                consumed = true;
                if (cursor.GetMath().GetMathNode().GetMathObjectType() == ZenbeMex.Math.MathObjectType.Argument)
                cursor.SetDiscarded(true);
            }

            if (owner.GetMath().GetMathNode().GetMathObjectType() == ZenbeMex.Math.MathObjectType.GroupCharacter)
            {
                owner.GetMath().GetMathNode().SetProperty(15280, text[0]);
                consumed = true;
                if (cursor.GetMath().GetMathNode().GetMathObjectType() == ZenbeMex.Math.MathObjectType.Argument)
                cursor.SetDiscarded(true);
            }
        }

        // Every other token becomes a run with a fixed run property value from the string table
        // and an optional parsed color.
        if (!consumed)
        {
            string variant = element.GetAttributeValue(StringTable2.Lookup(-2076251020), null);
            string color = element.GetAttributeValue(StringTable2.Lookup(-2076250982), null);
            ZenbeMex.Run run = new ZenbeMex.Run(this.document, text);
            run.GetRunProperties().SetValue(StringTable2.Lookup(-2076936750));
            if (color != null)
            run.GetRunProperties().SetColor(ValueConverter8.ParseColor(color));
            // Multi-character text under this token name with no explicit variant gets a default
            // variant from the string table.
            if (!StringHelper.IsValid(variant) && element.GetName() == StringTable2.Lookup(-2076244744) && text.Length > 1)
            variant = StringTable2.Lookup(-2076939930);
            // One variant value is left unmapped. Others map through FindMapping to bold and
            // italic values, and an unknown variant only raises a warning, so the run keeps its
            // default style.
            if (StringHelper.IsValid(variant) && variant != StringTable2.Lookup(-2076720490))
            {
                MathFontStyle style = MathVariantMapper.FindMapping(variant);
                if (style != null)
                {
                    run.GetRunProperties().SetValue(style.GetBold());
                    run.GetRunProperties().SetValue(style.GetItalic());
                }
                else
                this.WarnUnsupportedValue(StringTable2.Lookup(-2076251020), variant);
            }

            cursor.AddNode(run, element.GetName());
        }
    }

    /// <summary>
    /// Picks the argument kind from the parent math type and the cursor index. Example: under a
    /// Fraction, index 0 gives Numerator and any other index gives Denominator; under
    /// SubSuperscript, 1 gives SubscriptPart, 2 gives SuperscriptPart and others stay Argument.
    /// Delimiter and GroupCharacter keep plain Argument.
    /// </summary>
    private ZenbeMex.Math.OfficeMath CreateArgument(MathCursor cursor, ScriptLayoutKind layout, MathMlElement element)
    {
        ZenbeMex.Math.MathObjectType type = ZenbeMex.Math.MathObjectType.Argument;
        switch (cursor.GetMath().MathObjectType)
        {
            case ZenbeMex.Math.MathObjectType.Fraction:
            type = cursor.GetIndex() == 0 ? ZenbeMex.Math.MathObjectType.Numerator : ZenbeMex.Math.MathObjectType.Denominator;
            break;
            case ZenbeMex.Math.MathObjectType.Subscript:
            if (cursor.GetIndex() == 1)
            type = ZenbeMex.Math.MathObjectType.SubscriptPart;
            break;
            case ZenbeMex.Math.MathObjectType.Superscript:
            if (cursor.GetIndex() == 1)
            type = ZenbeMex.Math.MathObjectType.SuperscriptPart;
            break;
            case ZenbeMex.Math.MathObjectType.PreSubSuperscript:
            case ZenbeMex.Math.MathObjectType.SubSuperscript:
            if (cursor.GetIndex() == 1)
            type = ZenbeMex.Math.MathObjectType.SubscriptPart;
            if (cursor.GetIndex() == 2)
            type = ZenbeMex.Math.MathObjectType.SuperscriptPart;
            break;
            case ZenbeMex.Math.MathObjectType.Radical:
            if (cursor.GetIndex() == 1)
            type = ZenbeMex.Math.MathObjectType.Degree;
            break;
            case ZenbeMex.Math.MathObjectType.Function:
            if (cursor.GetIndex() == 0)
            type = ZenbeMex.Math.MathObjectType.FunctionName;
            break;
            case ZenbeMex.Math.MathObjectType.UpperLimit:
            if (cursor.GetIndex() == 1)
            type = ZenbeMex.Math.MathObjectType.Limit;
            break;
            case ZenbeMex.Math.MathObjectType.LowerLimit:
            if (cursor.GetIndex() == 1)
            type = ZenbeMex.Math.MathObjectType.Limit;
            break;
            case ZenbeMex.Math.MathObjectType.Delimiter:
            case ZenbeMex.Math.MathObjectType.GroupCharacter:
            break;
            // Any other parent gets no argument object. Either TryAttachScripts rebuilds the
            // preceding script, or the children are poured straight into the parent math and
            // ApplyFunction restructures them; both paths return null so nothing more is added.
            default:
            if (this.TryAttachScripts(cursor, layout, element))
            return null;
            this.ProcessChildren(this.CreateCursor(cursor, cursor.GetMath(), StringTable2.Lookup(-2076250810)), element);
            this.ApplyFunction(cursor.GetMath());
            return null;
        }

        return new ZenbeMex.Math.OfficeMath(this.document, new MathObjectAdapter(type));
    }

    /// <summary>
    /// Does nothing without a child whose text is the single character with code 8289. Otherwise
    /// the function object is built from clones before the originals are removed, because removing
    /// first would lose the nodes. The function is then appended at the end.
    /// </summary>
    private void ApplyFunction(ZenbeMex.Math.OfficeMath math)
    {
        int index = MathMlImporter.FindFunctionApplication(math);
        if (index < 0)
        return;
        ZenbeMex.Math.OfficeMath function = this.BuildFunction(math, index);
        MathMlImporter.RemoveChildrenFrom(math, index);
        math.AppendChild<ZenbeMex.Math.OfficeMath>(function);
    }

    private ZenbeMex.Math.OfficeMath BuildFunction(
        ZenbeMex.Math.OfficeMath math,
        int applicationIndex)
    {
        ZenbeMex.Math.OfficeMath function = new ZenbeMex.Math.OfficeMath(this.document, new MathFunctionApplyProps());
        ZenbeMex.Math.OfficeMath functionName
            = new ZenbeMex.Math.OfficeMath(
                this.document,
                new MathObjectAdapter(
                    ZenbeMex.Math.MathObjectType.FunctionName));
        ZenbeMex.Math.OfficeMath argument
            = new ZenbeMex.Math.OfficeMath(
                this.document,
                new MathObjectAdapter(
                    ZenbeMex.Math.MathObjectType.Argument));
        function.AppendChild<ZenbeMex.Math.OfficeMath>(functionName);
        function.AppendChild<ZenbeMex.Math.OfficeMath>(argument);
        bool flag = false;
        // Starts one child before the marker, so exactly that child becomes the function name, or
        // none when the marker is the first child. Example: children [a, sin, marker, x] give name
        // sin and argument x, and a is left in place.
        for (int index = System.Math.Max(applicationIndex - 1, 0); index < math.GetChildNodes(ZenbeMex.NodeType.Any, false).Count; ++index)
        {
            ZenbeMex.Node node = math.GetChildNodes(ZenbeMex.NodeType.Any, false)[index];
            string text = node.GetText();
            // The marker itself and any later marker are dropped; every node after the first
            // marker goes into the argument.
            if (text.Length == 1 && (int)text[0] == 8289)
            flag = true;
            else if (!flag)
            functionName.AppendChild<ZenbeMex.Node>(node.Clone(true));
            else
            argument.AppendChild<ZenbeMex.Node>(node.Clone(true));
        }

        return function;
    }

    /// <summary>
    /// Unlike ProcessToken, this never feeds accent properties or variants: the run is flagged as
    /// normal text, with an optional color, and added under the fixed text element name.
    /// </summary>
    private void ProcessText(MathCursor cursor, MathMlElement element)
    {
        string color = element.GetAttributeValue(StringTable2.Lookup(-2076250982), null);
        string text = MathVariantMapper.CollapseWhitespace(element.GetText());
        ZenbeMex.Run run = new ZenbeMex.Run(this.document, text);
        run.GetRunProperties().SetNormalText(true);
        run.GetRunProperties().SetValue(StringTable2.Lookup(-2076936750));
        if (color != null)
        run.GetRunProperties().SetColor(ValueConverter8.ParseColor(color));
        cursor.AddNode(run, StringTable2.Lookup(-2076244754));
    }

    /// <summary>
    /// Removes the same range that BuildFunction copied, from applicationIndex - 1 (at least 0) to
    /// the end. Going backwards keeps the lower indices valid while removing.
    /// </summary>
    private static void RemoveChildrenFrom(ZenbeMex.Math.OfficeMath math, int applicationIndex)
    {
        for (int index = math.GetChildNodes(ZenbeMex.NodeType.Any, false).Count - 1; index >= System.Math.Max(applicationIndex - 1, 0); --index)
        math.GetChildNodes(ZenbeMex.NodeType.Any, false).RemoveAt(index);
    }

    /// <summary>
    /// Returns the index of the first child whose whole text is the character with code 8289, or -1
    /// if there is none.
    /// </summary>
    private static int FindFunctionApplication(ZenbeMex.Math.OfficeMath math)
    {
        for (int index = 0; index < math.GetChildNodes(ZenbeMex.NodeType.Any, false).Count; ++index)
        {
            string text = math.GetChildNodes(ZenbeMex.NodeType.Any, false)[index].GetText();
            if (text.Length == 1 && (int)text[0] == 8289)
            return index;
        }

        return -1;
    }

    /// <summary>
    /// Applies when the cursor's last child is a complete SubSuperscript (3 children), or a
    /// LowerLimit, UpperLimit or Subscript with 2 children, whose first child is one character. All
    /// checks run before the tree is changed, so false means nothing was modified. On success, a
    /// MathScriptNode object records that character (15045) and the layout (15510), copies the
    /// script parts, replaces the old object, and takes this element's children as its final
    /// Argument.
    /// </summary>
    private bool TryAttachScripts(MathCursor cursor, ScriptLayoutKind layout, MathMlElement element)
    {
        ZenbeMex.Math.OfficeMath lastMath = cursor.GetMath().LastChild as ZenbeMex.Math.OfficeMath;
        if (lastMath == null)
        return false;
        bool isSubSuperscript = MathMlImporter.IsSubSuperscript(lastMath);
        if (!isSubSuperscript && !MathMlImporter.IsSingleScript(lastMath))
        return false;
        ZenbeMex.Math.OfficeMath scriptMath
            = new ZenbeMex.Math.OfficeMath(this.document, new MathScriptNode());
        ZenbeMex.NodeCollection childNodes
            = lastMath.GetChildNodes(ZenbeMex.NodeType.Any, false);
        string text = childNodes[0].GetText();
        if (text.Length != 1)
        return false;
        MathNode scriptNode = scriptMath.GetMathNode();
        scriptNode.SetProperty(15045, text[0]);
        scriptNode.SetProperty(15510, layout);
        cursor.GetMath().AppendChild<ZenbeMex.Math.OfficeMath>(scriptMath);
        if (isSubSuperscript)
        {
            // A SubSuperscript supplies its two script parts, cloned as they are.
            scriptMath.AppendChild<ZenbeMex.Node>(childNodes[1].Clone(true));
            scriptMath.AppendChild<ZenbeMex.Node>(childNodes[2].Clone(true));
        }
        else
        {
            // A single script sets 15530, and its second child's contents are copied into a new
            // SubscriptPart whatever the original type was.
            scriptNode.SetProperty(15530, true);
            ZenbeMex.Math.OfficeMath subscriptPart
                = new ZenbeMex.Math.OfficeMath(
                    this.document,
                    new MathObjectAdapter(
                        ZenbeMex.Math.MathObjectType.SubscriptPart));
            foreach (ZenbeMex.Node node in ((ZenbeMex.CompositeNode)childNodes[1]).GetChildNodes(ZenbeMex.NodeType.Any, false))
            subscriptPart.AppendChild<ZenbeMex.Node>(node.Clone(true));
            scriptMath.AppendChild<ZenbeMex.Math.OfficeMath>(subscriptPart);
        }

        // The old object is removed only after all of its parts have been cloned.
        lastMath.Remove();
        ZenbeMex.Math.OfficeMath argument
            = new ZenbeMex.Math.OfficeMath(
                this.document,
                new MathObjectAdapter(
                    ZenbeMex.Math.MathObjectType.Argument));
        this.ProcessChildren(this.CreateCursor(cursor, argument, StringTable2.Lookup(-2076250810)), element);
        scriptMath.AppendChild<ZenbeMex.Math.OfficeMath>(argument);
        return true;
    }

    private static bool IsSubSuperscript(ZenbeMex.Math.OfficeMath math)
    {
        return math.GetMathNode().GetMathObjectType() == ZenbeMex.Math.MathObjectType.SubSuperscript && math.GetChildNodes(ZenbeMex.NodeType.Any, false).Count == 3;
    }

    private static bool IsSingleScript(ZenbeMex.Math.OfficeMath math)
    {
        ZenbeMex.Math.MathObjectType type = math.GetMathNode().GetMathObjectType();
        return (type == ZenbeMex.Math.MathObjectType.LowerLimit
                || type == ZenbeMex.Math.MathObjectType.UpperLimit || type == ZenbeMex.Math.MathObjectType.Subscript) && math.GetChildNodes(ZenbeMex.NodeType.Any, false).Count == 2;
    }

    /// <summary>
    /// An AccentObject is chosen only when the checked attribute has exactly the checked value;
    /// otherwise a MathFractionBarProps node is used.
    /// </summary>
    private static MathNode CreateOverNode(MathMlElement element)
    {
        if (!element.HasAttributeValue(StringTable2.Lookup(-2076250998), StringTable2.Lookup(-2076897078)))
        return new MathFractionBarProps();
        return new AccentObject();
    }

    /// <summary>
    /// The same attribute value test selects a GroupCharacterMath aligned to the bottom; otherwise
    /// a MathNaryPlainProps node is used.
    /// </summary>
    private static MathNode CreateUnderNode(MathMlElement element)
    {
        MathNode node;
        if (element.HasAttributeValue(StringTable2.Lookup(-2076251003), StringTable2.Lookup(-2076897078)))
        {
            node = new GroupCharacterMath();
            node.SetProperty(15290, VerticalAlignment2.Bottom);
        }
        else
        node = new MathNaryPlainProps();
        return node;
    }

    /// <summary>
    /// Thickness is parsed with a default of 1, and zero selects NoBar. Both rules write key 15460,
    /// so when the second attribute matches, Skewed overrides NoBar.
    /// </summary>
    private static void ApplyFractionAttributes(ZenbeMex.Math.OfficeMath math, MathMlElement element)
    {
        MathMlAttribute thickness = element.GetAttribute(StringTable2.Lookup(-2076250965));
        if (thickness != null && MathUtil.IsZero(MathVariantMapper.ParseNumber(thickness.GetValue(), 1d)))
        math.GetMathNode().SetProperty(15460, BarStyle.NoBar);
        if (element.HasAttributeValue(StringTable2.Lookup(-2076250913), StringTable2.Lookup(-2076897078)))
        math.GetMathNode().SetProperty(15460, BarStyle.Skewed);
    }

    private void ApplyGroupAttributes(ZenbeMex.Math.OfficeMath math, MathMlElement element)
    {
        foreach (MathMlAttribute attribute in element.GetAttributes().Values)
        {
            // True only for a value of exactly three characters that starts with '0'. For example
            // "0pt" gives true, while "1pt" and "0" give false.
            bool flag = attribute.GetValue().Length == 3 && attribute.GetValue()[0] == '0';
            string text = attribute.GetName();
            // Three recognised attribute names each set a different boolean property; any other
            // attribute only raises a warning.
            if (!(text == StringTable2.Lookup(-2076904362)))
            {
                if (!(text == StringTable2.Lookup(-2076904322)))
                {
                    if (!(text == StringTable2.Lookup(-2076769969)))
                    this.WarnUnsupportedAttribute(StringTable2.Lookup(-2076250731), attribute.GetName());
                    else
                    math.GetMathNode().SetProperty(15340, flag);
                }
                else
                math.GetMathNode().SetProperty(15330, flag);
            }
            else
            math.GetMathNode().SetProperty(15450, flag);
        }
    }

    /// <summary>
    /// Three recognised names set the character properties 15180, 15190 and 15200 through
    /// SetCharProperty; any other attribute only raises a warning.
    /// </summary>
    private void ApplyFencedAttributes(ZenbeMex.Math.OfficeMath math, MathMlElement element)
    {
        foreach (MathMlAttribute attribute in element.GetAttributes().Values)
        {
            string text = attribute.GetName();
            if (!(text == StringTable2.Lookup(-2076250936)))
            {
                if (!(text == StringTable2.Lookup(-2076794377)))
                {
                    if (!(text == StringTable2.Lookup(-2076250939)))
                    this.WarnUnsupportedAttribute(StringTable2.Lookup(-2076250725), attribute.GetName());
                    else
                    MathMlImporter.SetCharProperty(math, 15200, attribute.GetValue());
                }
                else
                MathMlImporter.SetCharProperty(math, 15190, attribute.GetValue());
            }
            else
            MathMlImporter.SetCharProperty(math, 15180, attribute.GetValue());
        }
    }

    /// <summary>
    /// A one-character value is stored as that character and an empty value as '\0'. Longer values
    /// leave the property unchanged without a warning. Example: "(" stores '(', while "||" changes
    /// nothing.
    /// </summary>
    private static void SetCharProperty(ZenbeMex.Math.OfficeMath math, int key, string value)
    {
        if (value.Length == 1)
        math.GetMathNode().SetProperty(key, value[0]);
        if (value == string.Empty)
        math.GetMathNode().SetProperty(key, '\0');
    }

    private void ApplyEncloseAttributes(ZenbeMex.Math.OfficeMath math, MathMlElement element)
    {
        // All four flags start true, so an element without the notation attribute keeps them all
        // set.
        math.GetMathNode().SetProperty(15050, true);
        math.GetMathNode().SetProperty(15060, true);
        math.GetMathNode().SetProperty(15080, true);
        math.GetMathNode().SetProperty(15070, true);
        bool handled = false;
        foreach (MathMlAttribute attribute in element.GetAttributes().Values)
        {
            if (attribute.GetName() == StringTable2.Lookup(-2076250892))
            {
                // The notation value is applied at most once; other attributes only raise
                // warnings.
                if (!handled)
                {
                    this.ApplyNotation(math, attribute.GetValue());
                    handled = true;
                }
            }
            else
            this.WarnUnsupportedAttribute(StringTable2.Lookup(-2076251013), attribute.GetName());
        }
    }

    /// <summary>
    /// Applies the whitespace-separated tokens in order. Four tokens turn on the flags 15090 to
    /// 15120, and four turn one of the initial flags back off. Every unknown token raises its own
    /// warning and is skipped.
    /// </summary>
    private void ApplyNotation(ZenbeMex.Math.OfficeMath math, string notation)
    {
        string[] values = notation.Split(MathMlImporter.WhitespaceChars, StringSplitOptions.RemoveEmptyEntries);
        for (int index = 0; index < values.Length; ++index)
        {
            string text = values[index];
            if (text == StringTable2.Lookup(-2076250907))
            math.GetMathNode().SetProperty(15120, true);
            else if (text == StringTable2.Lookup(-2076250360))
            math.GetMathNode().SetProperty(15100, true);
            else if (text == StringTable2.Lookup(-2076250319))
            math.GetMathNode().SetProperty(15090, true);
            else if (text == StringTable2.Lookup(-2076250278))
            math.GetMathNode().SetProperty(15110, true);
            else if (text == StringTable2.Lookup(-2076939414))
            math.GetMathNode().SetProperty(15060, false);
            else if (text == StringTable2.Lookup(-2076799589))
            math.GetMathNode().SetProperty(15050, false);
            else if (text == StringTable2.Lookup(-2076939395))
            math.GetMathNode().SetProperty(15070, false);
            else if (text == StringTable2.Lookup(-2076799633))
            math.GetMathNode().SetProperty(15080, false);
            else
            this.WarnUnsupportedValue(StringTable2.Lookup(-2076250892), text);
        }
    }

    /// <summary>
    /// Reports an unrecognised value; the attribute name and the value fill the format in that
    /// order.
    /// </summary>
    private void WarnUnsupportedValue(string attribute, string value)
    {
        this.Warn(
            ZenbeMex.WarningType.UnexpectedContent,
            string.Format(StringTable2.Lookup(-2076250303), attribute, value));
    }

    /// <summary>
    /// Reports an unrecognised attribute, passing the attribute first and then the element to the
    /// format.
    /// </summary>
    private void WarnUnsupportedAttribute(string element, string attribute)
    {
        this.Warn(
            ZenbeMex.WarningType.UnexpectedContent,
            string.Format(StringTable2.Lookup(-2076250218), attribute, element));
    }

    /// <summary>
    /// Silent when no callback was given; every warning is tagged as coming from MathML.
    /// </summary>
    private void Warn(ZenbeMex.WarningType type, string message)
    {
        if (this.warningCallback == null)
        return;
        this.warningCallback.Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.MathML, message));
    }
}
