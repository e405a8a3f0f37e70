/*
 * Builds an Office Math object tree from MathML markup read through a BibliographyReader, in two
 * passes. ParseMathML and its helpers first read the XML into a tree of IFieldNode items that hold
 * attributes, text and previous/next sibling links, and they drop elements from a foreign
 * namespace. ConvertMathML then walks that tree and creates OfficeMath nodes and runs, attaching
 * them through MathBuildContext objects that carry the current math object, an argument counter
 * and a parent chain. Some steps look back at siblings or at nodes already built, for bracket
 * pairing, n-ary grouping and splitting at a function application character. Unknown attributes,
 * bad values and parse failures inside an element go to the optional warning callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using ZenbeMex;
using ZenbeMex.Math;

/// <summary>
/// Converts Math from MathML to Office Math.
/// </summary>
internal sealed class MathMlImporter
{
    /// <summary>
    /// The constructor is private, so instances come from the two static entry points, each of
    /// which creates a fresh importer for a single import.
    /// </summary>
    private MathMlImporter(Document document, IWarningCallback warningCallback, BibliographyReader reader)
    {
        mReader = reader;
        mDocument = document;
        mWarningCallback = warningCallback;
    }

    /// <summary>
    /// Encodes the markup as UTF-8 into an in-memory stream and parses from it. If the root element
    /// is dropped for its namespace, the result is an empty OfficeMath.
    /// </summary>
    internal static OfficeMath FromXmlString(String mathML, Document document, IWarningCallback warningCallback)
    {
        BibliographyReader reader = new BibliographyReader(new MemoryStream(Encoding.UTF8.GetBytes(mathML)), true, true);
        MathMlImporter mathMLImporter = new MathMlImporter(document, warningCallback, reader);
        return mathMLImporter.ImportMathML();
    }

    /// <summary>
    /// ParseMathML starts by reading the current node's attributes, so the caller's reader must
    /// already be on the element to import. Parsing then advances the reader past that element.
    /// </summary>
    internal static OfficeMath FromReader(BibliographyReader reader, Document document, IWarningCallback warningCallback)
    {
        MathMlImporter mathMLImporter = new MathMlImporter(document, warningCallback, reader);
        return mathMLImporter.ImportMathML();
    }

    private OfficeMath ImportMathML()
    {
        // The result object is created before parsing, so a caller gets an empty math object, not
        // null, when nothing can be converted.
        OfficeMath officeMath = new OfficeMath(mDocument, new PropertyCollection2());

        mRootNode = ParseMathML(mReader, null);
        if (mRootNode == null)
        {
            return officeMath;
        }
        // ConvertMathML iterates the children of the node it is given, so the root element's own
        // name only labels the top context and its children become the content of officeMath.
        ConvertMathML(CreateContext(null, officeMath, mRootNode.GetName()), mRootNode);
        return officeMath;
    }

    /// <summary>
    /// Collects the current element's attributes keyed by local name, while the stored
    /// MathMlAttribute keeps the qualified name and value. If two attributes share a local name
    /// under different prefixes, the first one read wins and later ones are dropped. The reader is
    /// left on the last attribute, which is why ParseMathML calls MoveToElement afterwards.
    /// </summary>
    private static Dictionary<String, MathMlAttribute> ParseAttributes(BibliographyReader reader)
    {
        Dictionary<String, MathMlAttribute> resultAttributes = new Dictionary<String, MathMlAttribute>();
        while (reader.MoveToNextAttribute())
        {
            String attribute = reader.GetLocalName();
            if (!resultAttributes.ContainsKey(attribute))
            {
                resultAttributes.Add(attribute, new MathMlAttribute(reader.GetName(), reader.GetValue()));
            }
        }
        return resultAttributes;
    }

    /// <summary>
    /// Recursively turns the reader's current node and everything inside it into an IFieldNode,
    /// returning null when the node's namespace is rejected.
    /// </summary>
    private IFieldNode ParseMathML(BibliographyReader reader, IFieldNode parentNode)
    {
        Dictionary<String, MathMlAttribute> attributes = ParseAttributes(reader);

        // Returns from the attributes to the element, so the namespace and name checks below read
        // the element and not its last attribute.
        reader.MoveToElement();
        // An element with no namespace is accepted. One with a namespace other than the expected
        // string table entry is discarded together with its subtree, because AppendParsedChild
        // ignores a null result.
        if (TextUtilities.HasContent(reader.GetNamespaceUri()) && reader.GetNamespaceUri() != StringTable.Get(1247685661))
        {
            return null;
        }
        IFieldNode item = new IFieldNode(reader.GetLocalName(), attributes, parentNode);

        // A node with an empty qualified name is kept as a text item holding the reader's value,
        // and no children are parsed for it.
        if (reader.GetName() == string.Empty)
        {
            item.SetText(reader.GetValue());
        }
        else if (!reader.IsEmptyElement())
        {
            // If the XML breaks inside this element, the children parsed before the failure stay
            // on the item. The loss is reported as a DataLoss warning naming the element, and the
            // partial item is still returned.
            try
            {
                ParseChildren(reader, item);
            }
            catch (XmlException)
            {
                GenerateWarning(WarningType.DataLoss, string.Format(StringTable.Get(1247789258), item.GetName()));
            }
        }
        return item;
    }

    /// <summary>
    /// Reads child nodes, including text, until the parent's end tag, appending each parsed child
    /// in document order.
    /// </summary>
    private void ParseChildren(BibliographyReader reader, IFieldNode parent)
    {
        while (reader.MoveToNextChild(parent.GetName(), TraversalFlag.IncludeText))
        {
            // Self-closing elements that share the parent's name are read past here, so they are
            // never parsed as children.
            while (reader.IsEmptyElement() && parent.GetName() == reader.GetName())
            {
                reader.Read();
            }
            // Stops at the parent's closing tag so the caller's loop resumes after this element.
            if (reader.IsEndOf(parent.GetName()))
            {
                break;
            }
            AppendParsedChild(reader, parent);
        }
    }

    /// <summary>
    /// Adds a parsed child and maintains the doubly linked sibling chain that the bracket checks
    /// rely on. For children A then B, A's next becomes B, B's previous becomes A and B's next is
    /// null.
    /// </summary>
    private void AppendParsedChild(BibliographyReader reader, IFieldNode parent)
    {
        IFieldNode child = ParseMathML(reader, parent);
        // A child dropped for its namespace is never linked, so its neighbours become direct
        // siblings.
        if (child == null)
        {
            return;
        }
        IFieldNode previous;
        if (parent.GetChildren().Count > 0)
        {
            previous = parent.GetChildren()[parent.GetChildren().Count - 1];
            previous.SetNextSibling(child);
        }
        else
        {
            previous = null;
        }
        child.SetPreviousSibling(previous);
        child.SetNextSibling(null);
        parent.GetChildren().Add(child);
    }

    /// <summary>
    /// Converts each child of parent into math content in context, dispatching on the element name.
    /// Most branches that create an object bump the context's argument counter first, and
    /// CreateArgument later uses that counter to pick a part type. pendingKind is set by the script
    /// branches and carried to the next argument element in the same loop. context itself can be
    /// replaced mid-loop by the prescript and bracket branches, so later siblings land in a
    /// different place.
    /// </summary>
    private void ConvertMathML(MathBuildContext context, IFieldNode parent)
    {
        PendingMathKind pendingKind = PendingMathKind.Undefined;
        foreach (IFieldNode e in parent.GetChildren())
        {
            string elementName = e.GetName();
            OfficeMath officeMath = null;
            if (elementName == StringTable.Get(1247789180) || elementName == StringTable.Get(1247789185))
            {
                // These grouping elements add no object of their own. Their children are converted
                // into the same math object through a child context and are flattened into it
                // without counting as an argument.
                ConvertMathML(CreateContext(context, context.GetMathObject(), context.GetElementName()), e);
            }
            else if (elementName == StringTable.Get(1247789362))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, new CharacterSequenceContent());
                ConvertStretchyOperatorForms(officeMath, e);
            }
            else if (elementName == StringTable.Get(1247789325))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, new OperatorContent());
                QuavaLioperatorMarkings(officeMath, e);
            }
            else if (elementName == StringTable.Get(1247789301))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, new FunctionNameContent());
            }
            else if (elementName == StringTable.Get(1247789282))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                pendingKind = PendingMathKind.SubscriptSuperscript;
                officeMath = new OfficeMath(mDocument, new SubSuperscriptContent());
            }
            else if (elementName == StringTable.Get(1247789342) || elementName == StringTable.Get(1247789376))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                pendingKind = elementName == StringTable.Get(1247789376) ? PendingMathKind.ScriptPair : PendingMathKind.LimitPair;
                officeMath = new OfficeMath(mDocument, new ScriptNodeFilter());
            }
            else if (elementName == StringTable.Get(1247789417))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                ConvertMultiscripts(context, e);
                // ConvertMultiscripts appends its own object, so the generic append at the end of
                // the loop is skipped.
                continue;
            }
            else if (elementName == StringTable.Get(1247789164))
            {
                // From the prescripts marker on, the remaining siblings go to the linked context.
                // ConvertMultiscripts sets that link when a base has several scripts, so the
                // prescripts attach to the n-ary object and not the inner script.
                context = context.GetLinkedContext();
                context.BeginPrescripts();
            }
            else if (elementName == StringTable.Get(1247789437))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, new DegreeRadicalFilter());
            }
            else if (elementName == StringTable.Get(1247789305))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = CreateSquareRoot();
            }
            else if (elementName == StringTable.Get(1247789279))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = CreatePhantom();
            }
            else if (elementName == StringTable.Get(1247789526))
            {
                // Row and cell elements tell the context that a new row or cell starts, without
                // bumping the argument counter.
                officeMath = new OfficeMath(mDocument, new MatrixRowNode());
                context.StartRow();
            }
            else if (elementName == StringTable.Get(1247789386))
            {
                officeMath = new OfficeMath(mDocument, new TypedMathContent(MathObjectType.Argument));
                context.StartCell();
            }
            else if (elementName == StringTable.Get(1247789138))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, new GroupCharacterContent());
                ConvertMoGroupChar(officeMath, e);
            }
            else if (elementName == StringTable.Get(1247789531))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, GetAccentType(e));
            }
            else if (elementName == StringTable.Get(1247789551))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, GetPositionObject(e));
            }
            else if (elementName == StringTable.Get(1247789356))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                officeMath = new OfficeMath(mDocument, new BoxContent());
                ConvertStretchyOperators(officeMath, e);
            }
            else if (elementName == StringTable.Get(1247789405))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                // If the context has an argument still open, this element's children fill it, and
                // no new object is created or appended.
                OfficeMath openArgument = context.GetOpenArgument();
                if (openArgument != null)
                {
                    ConvertMathML(CreateContext(context, openArgument, elementName), e);
                    continue;
                }
                // CreateArgument returns null when it has already placed the element's content
                // itself, through n-ary conversion or flattening. The null then falls through to
                // the continue below. pendingKind is reset so it applies only to the first
                // argument after a script element.
                officeMath = CreateArgument(context, pendingKind, e);
                pendingKind = PendingMathKind.Undefined;
            }
            else if (elementName == StringTable.Get(1247682496) || elementName == StringTable.Get(1247682495) || elementName == StringTable.Get(1247133994))
            {
                // Token elements either become bracket delimiters or ordinary runs. A non-null
                // context from ConvertBigOperator replaces the current one, so following siblings
                // go inside an opened delimiter or return to the level above a closed one.
                if (CanBeBigOperator(context, e))
                {
                    MathBuildContext temp = ConvertBigOperator(context, e);
                    if (temp != null)
                    {
                        context = temp;
                    }
                }
                else
                {
                    context.SetArgumentCount(context.GetArgumentCount() + 1);
                    ConvertCharacterData(context, e);
                }
            }
            else if (elementName == StringTable.Get(1247682486))
            {
                context.SetArgumentCount(context.GetArgumentCount() + 1);
                ConvertText(context, e);
            }

            // Branches that append their output themselves, or append nothing, leave officeMath
            // null.
            if (officeMath == null)
            {
                continue;
            }
            // The object is filled through its own child context before it is attached, and it is
            // appended only if that context received content, so an element with no usable
            // children adds nothing.
            MathBuildContext innerContext1 = CreateContext(context, officeMath, elementName);
            ConvertMathML(innerContext1, e);
            if (!innerContext1.IsEmpty())
            {
                context.AppendNode(officeMath, elementName);
            }
        }
    }

    /// <summary>
    /// Decides whether a token is handled as a bracket delimiter rather than as plain text. It must
    /// be the one bracket-capable token type and not in literal mode. An opening bracket needs a
    /// following sibling and a closing bracket a preceding one. An adjacent empty pair stays as
    /// text, and so does an opening bracket whose match sits only inside a later sibling.
    /// </summary>
    private static Boolean CanBeBigOperator(MathBuildContext context, IFieldNode element)
    {
        if (element.GetName() != StringTable.Get(1247682495))
        {
            return false;
        }
        if (context.IsLiteralMode())
        {
            return false;
        }
        char sym = BracketHelper.ReadBracketChar(element);
        if (!BracketHelper.IsOpeningBracket(sym) && !BracketHelper.IsClosingBracket(sym))
        {
            return false;
        }
        if ((BracketHelper.IsOpeningBracket(sym) && element.GetNextSibling() == null) || (BracketHelper.IsClosingBracket(sym) && element.GetPreviousSibling() == null))
        {
            return false;
        }
        if (IsEmptyPairOpening(element) || IsEmptyPairClosing(element))
        {
            return false;
        }
        if (BracketHelper.IsOpeningBracket(sym) && IsClosedInsideSibling(element, sym))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Handles a bracket token. An opening bracket appends a delimiter holding only its begin
    /// character and returns a context on that delimiter, whose parent is the current context. A
    /// closing bracket either completes a matching open delimiter, becomes a plain character, or at
    /// top level becomes a delimiter holding only an end character. A null return tells the caller
    /// to keep its context.
    /// </summary>
    private MathBuildContext ConvertBigOperator(MathBuildContext context, IFieldNode element)
    {
        MathBuildContext itemContext;
        char operatorChar = BracketHelper.ReadBracketChar(element);
        OfficeMath delimiter;
        if (BracketHelper.IsOpeningBracket(operatorChar))
        {
            OfficeMath openDelimiter = CreateDelimiter(mDocument, operatorChar, '\0');
            context.AppendNode(openDelimiter, StringTable.Get(1247682495));
            return new MathBuildContext(openDelimiter, context.GetElementName(), context, mDocument, mWarningCallback);
        }
        if (BracketHelper.IsClosingBracket(operatorChar))
        {
            itemContext = context;
            // Walks outward through enclosing delimiter contexts only. The first delimiter that
            // matches gets the end character, and returning its parent closes the group for the
            // caller's later siblings.
            for (; itemContext.GetMathObject().MathObjectType == MathObjectType.Delimiter; itemContext = itemContext.GetParent())
            {
                CharacterSequenceContent leftDelimiter = itemContext.FindDelimiterContent(operatorChar);
                if (leftDelimiter != null)
                {
                    leftDelimiter.SetEndChar(operatorChar);
                    return itemContext.GetParent();
                }
            }
            // No delimiter matched and the walk stopped inside some non-top-level object, so the
            // bracket is counted as an argument and emitted as ordinary character data.
            if (!itemContext.IsTopLevel())
            {
                itemContext.SetArgumentCount(itemContext.GetArgumentCount() + 1);
                ConvertCharacterData(itemContext, element);
                return null;
            }
            delimiter = CreateDelimiter(mDocument, '\0', operatorChar);
            if (context.GetMathObject().MathObjectType == MathObjectType.Delimiter)
            {
                itemContext.AppendDelimiter(delimiter);
            }
            else
            {
                itemContext.AppendDelimiter(delimiter);
                // The delimiter's first child is used as its argument. If it received no content,
                // a run with fixed string table text is added so the argument is not left empty.
                OfficeMath delimiterArgument = (OfficeMath)delimiter.FirstChild;
                if (delimiterArgument.FirstChild == null)
                {
                    Run run = new Run(mDocument);
                    run.Text = StringTable.Get(1247032340);
                    delimiterArgument.AppendChild(run);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Creates a delimiter from a begin and an end character. The calls from ConvertBigOperator
    /// pass '\0' for the side that has no bracket, and the separator is set to '\0' as well.
    /// </summary>
    private static OfficeMath CreateDelimiter(DocumentBase document, char beginStr, char endStr)
    {
        CharacterSequenceContent delimiter = new CharacterSequenceContent();
        delimiter.SetBeginChar(beginStr);
        delimiter.SetEndChar(endStr);
        delimiter.SetSeparatorChar('\0');
        return new OfficeMath(document, delimiter);
    }

    /// <summary>
    /// Child contexts link to their parent context and share this importer's document and warning
    /// callback.
    /// </summary>
    private MathBuildContext CreateContext(MathBuildContext context, OfficeMath argument, String elementName)
    {
        return new MathBuildContext(argument, elementName, context, mDocument, mWarningCallback);
    }

    /// <summary>
    /// True for an opening bracket directly followed by a closing bracket sibling, such as "(" then
    /// ")" with nothing between them.
    /// </summary>
    private static Boolean IsEmptyPairOpening(IFieldNode element)
    {
        return BracketHelper.IsOpeningBracketField(element) && element.GetNextSibling() != null && BracketHelper.IsClosingBracketField(element.GetNextSibling());
    }

    private static Boolean IsEmptyPairClosing(IFieldNode element)
    {
        return BracketHelper.IsClosingBracketField(element) && element.GetPreviousSibling() != null && BracketHelper.IsOpeningBracketField(element.GetPreviousSibling());
    }

    /// <summary>
    /// Scans the following siblings of an opening bracket. Returns false as soon as a matching
    /// close appears at this level, with nested opens of the same character tracked by depth.
    /// Otherwise it returns whether some sibling holds the close somewhere inside it. For "(", "(",
    /// ")", ")" the depth goes 1, then 0, and the last ")" returns false. For "(", x, y where y
    /// contains ")", the result is true.
    /// </summary>
    private static Boolean IsClosedInsideSibling(IFieldNode element, char openChar)
    {
        char closeChar = BracketHelper.GetClosingBracket(openChar);
        int depth = 0;
        bool isFoundInside = false;
        for (IFieldNode sibling = element.GetNextSibling(); sibling != null; sibling = sibling.GetNextSibling())
        {
            char siblingChar = BracketHelper.ReadBracketChar(sibling);
            if (siblingChar == openChar)
            {
                depth++;
            }
            else if (siblingChar == closeChar)
            {
                if (depth == 0)
                {
                    return false;
                }
                depth--;
            }
            else if (!isFoundInside && ContainsBracketChar(sibling, closeChar))
            {
                isFoundInside = true;
            }
        }
        return isFoundInside;
    }

    /// <summary>
    /// Depth-first search of the node itself and all its descendants for a token whose bracket
    /// character equals bracket.
    /// </summary>
    private static Boolean ContainsBracketChar(IFieldNode element, char bracket)
    {
        if (BracketHelper.ReadBracketChar(element) == bracket)
        {
            return true;
        }
        foreach (IFieldNode child in element.GetChildren())
        {
            if (ContainsBracketChar(child, bracket))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Converts a multiscript element into one of three shapes. With no prescripts marker it uses a
    /// script handler. With a marker and at most one named child before it, it uses an n-ary
    /// handler directly. With a marker and several named children before it, it builds an n-ary
    /// object around an argument that holds a script object, and links the script context to the
    /// n-ary context so the marker branch in ConvertMathML can switch to it. The object is appended
    /// only if conversion produced content.
    /// </summary>
    private void ConvertMultiscripts(MathBuildContext context, IFieldNode element)
    {
        OfficeMath mathObject;
        MathBuildContext argumentContext, naryContext;
        bool hasPrescripts = HasPrescripts(element);
        if (hasPrescripts && HasSeveralBaseScripts(element))
        {
            mathObject = new OfficeMath(mDocument, new NaryContent());
            OfficeMath argument = new OfficeMath(mDocument, new TypedMathContent(MathObjectType.Argument));
            mathObject.AppendChild(argument);
            OfficeMath script = new OfficeMath(mDocument, new ScriptNodeFilter());
            argument.AppendChild(script);
            naryContext = CreateContext(context, mathObject, element.GetName());
            // The n-ary context starts its argument count at zero, so the prescripts that follow
            // the marker are counted from the beginning.
            naryContext.SetArgumentCount(0);
            argumentContext = CreateContext(naryContext, script, element.GetName());
            argumentContext.SetLinkedContext(naryContext);
        }
        else
        {
            MathObjectHandler handler;
            if (!hasPrescripts)
            {
                handler = new ScriptNodeFilter();
            }
            else
            {
                handler = new NaryContent();
            }
            mathObject = new OfficeMath(mDocument, handler);
            argumentContext = CreateContext(context, mathObject, element.GetName());
        }
        ConvertMathML(argumentContext, element);
        if (!argumentContext.IsEmpty())
        {
            context.AppendNode(mathObject, element.GetName());
        }
    }

    private static Boolean HasPrescripts(IFieldNode element)
    {
        foreach (IFieldNode child in element.GetChildren())
        {
            if (child.GetName() == StringTable.Get(1247789164))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts named children before the prescripts marker. Text items have empty names and are
    /// skipped. For base, x, marker, y the count is 2, which gives true. For base, marker, y the
    /// count is 1, which gives false.
    /// </summary>
    private static Boolean HasSeveralBaseScripts(IFieldNode element)
    {
        int count = 0;
        foreach (IFieldNode child in element.GetChildren())
        {
            if (child.GetName() == StringTable.Get(1247789164))
            {
                break;
            }
            if (TextUtilities.HasContent(child.GetName()))
            {
                count++;
            }
        }
        return count > 1;
    }

    private OfficeMath CreatePhantom()
    {
        HiddenContent phantom = new HiddenContent();
        phantom.SetHidden(true);
        return new OfficeMath(mDocument, phantom);
    }

    private OfficeMath CreateSquareRoot()
    {
        // A radical with one property flag set and an empty degree child added before any content
        // is converted into it.
        OfficeMath radical = new OfficeMath(mDocument, new DegreeRadicalFilter());
        OfficeMath degree = new OfficeMath(mDocument, new TypedMathContent(MathObjectType.Degree));
        radical.GetHandler().SetProperty(15540, true);
        radical.AppendChild(degree);
        return radical;
    }

    /// <summary>
    /// Emits a token's text as a run, unless a single character can become the accent or group
    /// character of the object that owns it. The owner is the owner context, or else the enclosing
    /// context. The substitution applies only when the owner has counted exactly one argument. In
    /// that case, if the current context is an argument, it is marked to be skipped, so no empty
    /// argument is left behind.
    /// </summary>
    private void ConvertCharacterData(MathBuildContext context, IFieldNode element)
    {
        MathBuildContext ownerContext;
        string variant;
        string text = MathTextConverter.ConvertText(element.GetText());
        Run run;
        bool isHandled = false;
        ownerContext = context.GetOwnerContext();
        if (ownerContext == null)
        {
            ownerContext = context.GetEnclosingContext();
        }
        if (text.Length == 1 && ownerContext != null && ownerContext.GetArgumentCount() == 1)
        {
            if (ownerContext.GetMathObject().GetHandler().GetMathObjectType() == MathObjectType.Accent)
            {
                ownerContext.GetMathObject().GetHandler().SetProperty(15040, text[0]);
                isHandled = true;
                if (context.GetMathObject().GetHandler().GetMathObjectType() == MathObjectType.Argument)
                {
                    context.SetSkipArgument(true);
                }
            }
            if (ownerContext.GetMathObject().GetHandler().GetMathObjectType() == MathObjectType.GroupCharacter)
            {
                ownerContext.GetMathObject().GetHandler().SetProperty(15280, text[0]);
                isHandled = true;
                if (context.GetMathObject().GetHandler().GetMathObjectType() == MathObjectType.Argument)
                {
                    context.SetSkipArgument(true);
                }
            }
        }
        if (!isHandled)
        {
            variant = element.GetAttributeValue(StringTable.Get(1247789123), null);
            SymbolInfo symbol;
            string color = element.GetAttributeValue(StringTable.Get(1247789105), null);
            run = new Run(mDocument, text);
            run.GetMathRunProperties().Set(StringTable.Get(1247106124));
            if (color != null)
            {
                run.GetMathRunProperties().SetColor(ValueConverters.ParseColor(color));
            }
            // One token type with more than one character and no explicit variant gets a default
            // variant from the string table.
            if (!TextUtilities.HasContent(variant) && element.GetName() == StringTable.Get(1247682496) && text.Length > 1)
            {
                variant = StringTable.Get(1247208837);
            }
            // One specific variant value is left as is with no style change. Any other variant not
            // found by GetMathVariant produces a value warning, and the run keeps its base
            // properties.
            if (TextUtilities.HasContent(variant) && variant != StringTable.Get(1247208813))
            {
                symbol = MathTextConverter.GetMathVariant(variant);
                if (symbol != null)
                {
                    run.GetMathRunProperties().Set(symbol.GetStyle());
                    run.GetMathRunProperties().Set(symbol.GetScript());
                }
                else
                {
                    GenerateValueWarning(StringTable.Get(1247789123), variant);
                }
            }
            context.AppendNode(run, element.GetName());
        }
    }

    /// <summary>
    /// Picks the part type for an argument element from the type of the object being built and the
    /// current argument counter. For a fraction, a count of 0 gives a numerator and any other count
    /// a denominator. Sub-superscripts map 1 to the subscript part and 2 to the superscript part.
    /// Delimiters and group characters keep a plain argument. For any other object type the element
    /// is not wrapped: it is either merged into an n-ary operator or flattened into the current
    /// object, and null is returned.
    /// </summary>
    private OfficeMath CreateArgument(MathBuildContext context, PendingMathKind pendingKind, IFieldNode element)
    {
        MathObjectType argumentType = MathObjectType.Argument;
        switch (context.GetMathObject().MathObjectType)
        {
            case MathObjectType.Fraction:
                argumentType = context.GetArgumentCount() == 0 ? MathObjectType.Numerator : MathObjectType.Denominator;
                break;
            case MathObjectType.Subscript:
                if (context.GetArgumentCount() == 1)
                {
                    argumentType = MathObjectType.SubscriptPart;
                }
                break;
            case MathObjectType.Superscript:
                if (context.GetArgumentCount() == 1)
                {
                    argumentType = MathObjectType.SuperscriptPart;
                }
                break;
            case MathObjectType.PreSubSuperscript:
            case MathObjectType.SubSuperscript:
                if (context.GetArgumentCount() == 1)
                {
                    argumentType = MathObjectType.SubscriptPart;
                }
                if (context.GetArgumentCount() == 2)
                {
                    argumentType = MathObjectType.SuperscriptPart;
                }
                break;
            case MathObjectType.Radical:
                if (context.GetArgumentCount() == 1)
                {
                    argumentType = MathObjectType.Degree;
                }
                break;
            case MathObjectType.Function:
                if (context.GetArgumentCount() == 0)
                {
                    argumentType = MathObjectType.FunctionName;
                }
                break;
            case MathObjectType.UpperLimit:
                if (context.GetArgumentCount() == 1)
                {
                    argumentType = MathObjectType.Limit;
                }
                break;
            case MathObjectType.LowerLimit:
                if (context.GetArgumentCount() == 1)
                {
                    argumentType = MathObjectType.Limit;
                }
                break;
            case MathObjectType.Delimiter:
            case MathObjectType.GroupCharacter:
                break;
            default:
                if (TryConvertNaryArgument(context, pendingKind, element))
                {
                    return null;
                }
                // Flattens the argument element's children into the current object, then splits
                // that object's children at a function application character if one is present.
                ConvertMathML(CreateContext(context, context.GetMathObject(), StringTable.Get(1247789405)), element);
                ConvertFunctionApplication(context.GetMathObject());
                return null;
        }
        return new OfficeMath(mDocument, new TypedMathContent(argumentType));
    }

    /// <summary>
    /// If a child consisting only of U+2061 exists, replaces it, the child just before it and
    /// everything after it with a single function object. Children earlier than that range stay in
    /// place.
    /// </summary>
    private void ConvertFunctionApplication(OfficeMath mathObject)
    {
        int index = FindFunctionApplication(mathObject);
        if (index < 0)
        {
            return;
        }
        OfficeMath function = CreateFunction(mathObject, index);
        RemoveChildrenFrom(mathObject, index);
        mathObject.AppendChild(function);
    }

    /// <summary>
    /// Copies children from index - 1 to the end into a new function object. The nodes before the
    /// U+2061 marker go into the function name, the marker itself is dropped, and the nodes after
    /// it go into the argument. For children [a, f, U+2061, x] and index 2, the name gets f and the
    /// argument gets x. Clones are used because ConvertFunctionApplication then removes the
    /// originals.
    /// </summary>
    private OfficeMath CreateFunction(OfficeMath mathObject, int index)
    {
        OfficeMath function = new OfficeMath(mDocument, new FunctionContainerContent());
        OfficeMath functionName = new OfficeMath(mDocument, new TypedMathContent(MathObjectType.FunctionName));
        OfficeMath argument = new OfficeMath(mDocument, new TypedMathContent(MathObjectType.Argument));
        function.AppendChild(functionName);
        function.AppendChild(argument);
        bool isAfterApplication = false;
        for (int i = System.Math.Max(index - 1, 0); i < mathObject.GetChildNodes(NodeType.Any, false).Count; i++)
        {
            Node node = mathObject.GetChildNodes(NodeType.Any, false)[i];
            string text = node.GetText();
            if (text.Length == 1 && text[0] == '\u2061')
            {
                isAfterApplication = true;
            }
            else if (!isAfterApplication)
            {
                functionName.AppendChild(node.Clone(true));
            }
            else
            {
                argument.AppendChild(node.Clone(true));
            }
        }
        return function;
    }

    /// <summary>
    /// Emits text content as a single run flagged as normal text, with the same fixed run property
    /// and optional color as character data, and no variant handling.
    /// </summary>
    private void ConvertText(MathBuildContext context, IFieldNode element)
    {
        string color = element.GetAttributeValue(StringTable.Get(1247789105), null);
        string text = MathTextConverter.ConvertText(element.GetText());
        Run run = new Run(mDocument, text);
        run.GetMathRunProperties().SetNormalText(true);
        run.GetMathRunProperties().Set(StringTable.Get(1247106124));
        if (color != null)
        {
            run.GetMathRunProperties().SetColor(ValueConverters.ParseColor(color));
        }
        context.AppendNode(run, StringTable.Get(1247682486));
    }

    /// <summary>
    /// Removes children from the last one down to index - 1, the same range that CreateFunction
    /// copied. Working backwards keeps the lower indexes valid while removing. For an index of 0
    /// the range starts at 0.
    /// </summary>
    private static void RemoveChildrenFrom(OfficeMath mathObject, int index)
    {
        for (int i = mathObject.GetChildNodes(NodeType.Any, false).Count - 1; i >= System.Math.Max(index - 1, 0); i--)
        {
            mathObject.GetChildNodes(NodeType.Any, false).RemoveAt(i);
        }
    }

    /// <summary>
    /// Returns the position of the first child whose whole text is the single character U+2061, or
    /// -1 when there is none.
    /// </summary>
    private static int FindFunctionApplication(OfficeMath mathObject)
    {
        for (int i = 0; i < mathObject.GetChildNodes(NodeType.Any, false).Count; i++)
        {
            string text = mathObject.GetChildNodes(NodeType.Any, false)[i].GetText();
            if (text.Length == 1 && text[0] == '\u2061')
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Merges a preceding script object with this argument into an n-ary operator. The last child
    /// already built must be a three-part sub-superscript, or a two-part lower limit, upper limit
    /// or subscript, whose first part's text is one n-ary operator character. For a sub-superscript
    /// built from a summation sign, i=1 and n, the result holds U+2211 as the operator, copies of
    /// the two limit parts and then the converted argument. On any failed check it returns false
    /// and nothing is changed.
    /// </summary>
    private bool TryConvertNaryArgument(MathBuildContext context, PendingMathKind pendingKind, IFieldNode element)
    {
        OfficeMath nary;
        OfficeMath lastScript = context.GetMathObject().LastChild as OfficeMath;
        if (lastScript == null)
        {
            return false;
        }
        NodeCollection scriptParts;
        string operatorText;
        MathObjectHandler handler;
        bool isSubSuperscript = IsSubSuperscriptAccent(lastScript);
        if (!isSubSuperscript && !IsUnderOverType(lastScript))
        {
            return false;
        }
        nary = new OfficeMath(mDocument, new ScriptPartsContent());
        scriptParts = lastScript.GetChildNodes(NodeType.Any, false);
        operatorText = scriptParts[0].GetText();
        if (operatorText.Length != 1)
        {
            return false;
        }
        if (!IsNaryOperatorChar(operatorText[0]))
        {
            return false;
        }
        handler = nary.GetHandler();
        handler.SetProperty(15045, operatorText[0]);
        // The pending kind from the script element that preceded this argument is stored on the
        // n-ary object.
        handler.SetProperty(15510, pendingKind);
        context.GetMathObject().AppendChild(nary);
        if (isSubSuperscript)
        {
            nary.AppendChild(scriptParts[1].Clone(true));
            nary.AppendChild(scriptParts[2].Clone(true));
        }
        else
        {
            // Two-part scripts set an extra flag, and the contents of their second part are copied
            // into a new subscript part.
            handler.SetProperty(15530, true);
            OfficeMath subscript = new OfficeMath(mDocument, new TypedMathContent(MathObjectType.SubscriptPart));
            foreach (Node node in ((CompositeNode)scriptParts[1]).GetChildNodes(NodeType.Any, false))
            {
                subscript.AppendChild(node.Clone(true));
            }
            nary.AppendChild(subscript);
        }
        // The original script object is removed only after its parts are copied into the n-ary
        // object.
        lastScript.Remove();
        OfficeMath argument = new OfficeMath(mDocument, new TypedMathContent(MathObjectType.Argument));
        ConvertMathML(CreateContext(context, argument, StringTable.Get(1247789405)), element);
        nary.AppendChild(argument);
        return true;
    }

    /// <summary>
    /// Accepts four Unicode ranges of n-ary operators: U+220F to U+2211 (product, coproduct and
    /// summation), U+222B to U+2233 (the integral family), U+22C0 to U+22C3, and U+2A00 to U+2A1C.
    /// </summary>
    private static Boolean IsNaryOperatorChar(char ch)
    {
        return (ch >= '\u220F' && ch <= '\u2211')
            || (ch >= '\u222B' && ch <= '\u2233')
            || (ch >= '\u22C0' && ch <= '\u22C3')
            || (ch >= '\u2A00' && ch <= '\u2A1C');
    }

    private static Boolean IsSubSuperscriptAccent(OfficeMath mathObject)
    {
        // True only for a sub-superscript object with exactly three children, the operator plus
        // two scripts, which TryConvertNaryArgument reads by position.
        return mathObject.GetHandler().GetMathObjectType() == MathObjectType.SubSuperscript && mathObject.GetChildNodes(NodeType.Any, false).Count == 3;
    }

    private static Boolean IsUnderOverType(OfficeMath mathObject)
    {
        MathObjectType elementType = mathObject.GetHandler().GetMathObjectType();
        return (elementType == MathObjectType.LowerLimit || elementType == MathObjectType.UpperLimit || elementType == MathObjectType.Subscript) && (mathObject.GetChildNodes(NodeType.Any, false).Count == 2);
    }

    /// <summary>
    /// One attribute with a specific value selects MathAccent. An element without that attribute or
    /// value gets PlainAccentContent.
    /// </summary>
    private static MathObjectHandler GetPositionObject(IFieldNode e)
    {
        if (!e.HasAttributeValue(StringTable.Get(1247789089), StringTable.Get(1247031850)))
        {
            return new PlainAccentContent();
        }
        return new MathAccent();
    }

    /// <summary>
    /// One attribute with a specific value selects a bottom bar placed at the bottom. Otherwise a
    /// LimitMathNodeFilter handler is used.
    /// </summary>
    private static MathObjectHandler GetAccentType(IFieldNode element)
    {
        MathObjectHandler controlChar;
        if (element.HasAttributeValue(StringTable.Get(1247789084), StringTable.Get(1247031850)))
        {
            controlChar = new BottomBarContent();
            controlChar.SetProperty(15290, VerticalPosition.Bottom);
        }
        else
        {
            controlChar = new LimitMathNodeFilter();
        }
        return controlChar;
    }

    /// <summary>
    /// Sets bar styles from two attributes. A length attribute that parses to zero gives no bar,
    /// with 1 used as the parse default. A matching value on the second attribute gives a skewed
    /// bar and overrides the first, because it is applied later. If neither attribute is present,
    /// nothing changes.
    /// </summary>
    private static void QuavaLioperatorMarkings(OfficeMath mathObject, IFieldNode element)
    {
        MathMlAttribute attribute = element.GetAttribute(StringTable.Get(1247789058));

        if (attribute != null && MathUtil.IsZero(MathTextConverter.ParseLength(attribute.GetValue(), 1d)))
        {
            mathObject.GetHandler().SetProperty(15460, BarStyle.NoBar);
        }

        if (element.HasAttributeValue(StringTable.Get(1247791094), StringTable.Get(1247031850)))
        {
            mathObject.GetHandler().SetProperty(15460, BarStyle.Skewed);
        }
    }

    private void ConvertStretchyOperators(OfficeMath mathObject, IFieldNode element)
    {
        foreach (MathMlAttribute attribute in element.GetAttributes().Values)
        {
            // Each recognised attribute sets its flag to true only when the value is exactly three
            // characters long and begins with '0'. Any other value sets the flag to false.
            Boolean value = attribute.GetValue().Length == 3 && attribute.GetValue()[0] == '0';
            String aName = attribute.GetName();
            if (aName == StringTable.Get(1247139337))
            {
                mathObject.GetHandler().SetProperty(15450, value);
            }
            else if (aName == StringTable.Get(1247139313))
            {
                mathObject.GetHandler().SetProperty(15330, value);
            }
            else if (aName == StringTable.Get(1247158334))
            {
                mathObject.GetHandler().SetProperty(15340, value);
            }
            else
            {
                // Attributes outside the three recognised names are reported as unexpected on this
                // element and otherwise ignored.
                GenerateWarning(StringTable.Get(1247789356), attribute.GetName());
            }
        }
    }

    /// <summary>
    /// Maps three recognised attribute names to three character properties, and reports every other
    /// attribute.
    /// </summary>
    private void ConvertStretchyOperatorForms(OfficeMath mathObject, IFieldNode element)
    {
        foreach (MathMlAttribute attribute in element.GetAttributes().Values)
        {
            String name = attribute.GetName();
            if (name == StringTable.Get(1247791079))
            {
                SetFormAttribute(mathObject, 15180, attribute.GetValue());
            }
            else if (name == StringTable.Get(1247250391))
            {
                SetFormAttribute(mathObject, 15190, attribute.GetValue());
            }
            else if (name == StringTable.Get(1247791068))
            {
                SetFormAttribute(mathObject, 15200, attribute.GetValue());
            }
            else
            {
                GenerateWarning(StringTable.Get(1247789362), attribute.GetName());
            }
        }
    }

    /// <summary>
    /// A one-character value is stored as that character and an empty value as '\0'. Longer values
    /// set nothing and leave the property as it was.
    /// </summary>
    private static void SetFormAttribute(OfficeMath mathObject, int key, string value)
    {
        if (value.Length == 1)
        {
            mathObject.GetHandler().SetProperty(key, value[0]);
        }

        if (value == string.Empty)
        {
            mathObject.GetHandler().SetProperty(key, '\0');
        }
    }

    /// <summary>
    /// All four flags start true before the attributes are read, so the fence tokens in
    /// ConvertFenceAttribute can switch them off individually. Only the first fence attribute is
    /// converted, later ones are skipped without a warning, and other attributes produce warnings.
    /// </summary>
    private void ConvertMoGroupChar(OfficeMath groupChar, IFieldNode element)
    {
        groupChar.GetHandler().SetProperty(15050, true);
        groupChar.GetHandler().SetProperty(15060, true);
        groupChar.GetHandler().SetProperty(15080, true);
        groupChar.GetHandler().SetProperty(15070, true);
        Boolean incorrectValue = false;
        foreach (MathMlAttribute attribute in element.GetAttributes().Values)
        {
            if (attribute.GetName() == StringTable.Get(1247791043))
            {
                if (!incorrectValue)
                {
                    ConvertFenceAttribute(groupChar, attribute.GetValue());
                    incorrectValue = true;
                }
            }
            else
            {
                GenerateWarning(StringTable.Get(1247789138), attribute.GetName());
            }
        }
    }

    /// <summary>
    /// Splits the value on spaces, tabs and line breaks, discarding empty pieces, so "a  b" yields
    /// two tokens. Four tokens set extra flags to true, four others clear the defaults from
    /// ConvertMoGroupChar, and each unrecognised token gets its own value warning.
    /// </summary>
    private void ConvertFenceAttribute(OfficeMath mathObject, String attributes)
    {
        String[] parts = attributes.Split(gWhitespaceChars, StringSplitOptions.RemoveEmptyEntries);

        foreach (String part in parts)
        {
            if (part == StringTable.Get(1247791036))
            {
                mathObject.GetHandler().SetProperty(15120, true);
            }
            else if (part == StringTable.Get(1247791015))
            {
                mathObject.GetHandler().SetProperty(15100, true);
            }
            else if (part == StringTable.Get(1247790961))
            {
                mathObject.GetHandler().SetProperty(15110, true);
            }
            else if (part == StringTable.Get(1247790984))
            {
                mathObject.GetHandler().SetProperty(15090, true);
            }
            else if (part == StringTable.Get(1247104922))
            {
                mathObject.GetHandler().SetProperty(15060, false);
            }
            else if (part == StringTable.Get(1247259707))
            {
                mathObject.GetHandler().SetProperty(15050, false);
            }
            else if (part == StringTable.Get(1247104941))
            {
                mathObject.GetHandler().SetProperty(15070, false);
            }
            else if (part == StringTable.Get(1247259727))
            {
                mathObject.GetHandler().SetProperty(15080, false);
            }
            else
            {
                GenerateValueWarning(StringTable.Get(1247791043), part);
            }
        }
    }

    private void GenerateValueWarning(string attributeName, string value)
    {
        // Reports a bad attribute value with the attribute name and the offending value.
        GenerateWarning(WarningType.UnexpectedContent, string.Format(StringTable.Get(1247790936), attributeName, value));
    }

    /// <summary>
    /// The message is formatted with the attribute name first and the element name second.
    /// </summary>
    private void GenerateWarning(string elementName, string attribute)
    {
        GenerateWarning(WarningType.UnexpectedContent, string.Format(StringTable.Get(1247790893), attribute, elementName));
    }

    private void GenerateWarning(WarningType warningType, String description)
    {
        // Without a callback, warnings are discarded and conversion continues.
        if (mWarningCallback != null)
        {
            mWarningCallback.Warning(new WarningInfo(warningType, WarningSource.MathML, description));
        }
    }

    /// <summary>
    /// The source reader. Parsing consumes it, so a reader passed to FromReader ends up past the
    /// imported element.
    /// </summary>
    private readonly BibliographyReader mReader;
    private readonly Document mDocument;
    private readonly IWarningCallback mWarningCallback;
    /// <summary>
    /// Root of the parsed tree, set by ImportMathML. It stays null when the root element is
    /// rejected for its namespace.
    /// </summary>
    private IFieldNode mRootNode;
    /// <summary>
    /// Separators for the token list in a fence attribute value.
    /// </summary>
    private static readonly char[] gWhitespaceChars = new char[] { ' ', '\t', '\r', '\n' };
}
