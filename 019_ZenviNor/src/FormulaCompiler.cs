/*
 * Compiles parsed expression trees into documents and declaration bindings. Open builds an
 * ExpressionParser over a file or stream, parses a select list and walks it through CompileNode;
 * Find parses an insert clause and collects declarations through CompileBlock. Every tree row has
 * a kind code from GetDepth, and the Compile methods dispatch on it. They emit groups, headers,
 * attributes and rule nodes through the writer, while declarations go to whichever IFileSink is in
 * fileSink at that moment. CompileBlock and CompileAssignment swap fileSink while their children
 * compile and put a sink back in a finally block. Failures in Open and Find are reported to the
 * observer host instead of being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class FormulaCompiler : IDocumentProcessor
{
    /// <summary>
    /// Target of all structural output. It starts as the builder made in the constructor and
    /// Process can replace it. CompileNode and CompileAssignment cast it to ScriptTreeBuilder, so
    /// it must be one when they run.
    /// </summary>
    private IDocumentWriter writer;

    /// <summary>
    /// Receives each compiled declaration through WriteFile in CompileDeclaration. Normally it is
    /// the same builder as writer; CompileBlock points it at a ParameterBinder and
    /// CompileAssignment at an AttributeReader while their children compile.
    /// </summary>
    private IFileSink fileSink;

    /// <summary>
    /// Destination for diagnostics: errors go through Refresh, warnings and unexpected-end notices
    /// through Detach.
    /// </summary>
    private IObserverHost observerHost;

    /// <summary>
    /// Builds and combines the rule nodes produced by CompileCall and ParseNode.
    /// </summary>
    private readonly JmiFactory nodeFactory = JmiFactory.Create();

    /// <summary>
    /// Builds the string matchers that ParseNode and ParseReference wrap around rule nodes.
    /// </summary>
    private readonly ObjectFactory matcherFactory = ObjectFactory.Create();

    private readonly SegmentFactory2 segmentFactory = SegmentFactory2.Create();

    /// <summary>
    /// Every call returns the one SegmentFactory2 created with this compiler.
    /// </summary>
    public SegmentFactory2 CreateSession()
    {
        return segmentFactory;
    }

    /// <summary>
    /// Set once in the constructor and passed to the fallback context, the binders and the empty
    /// list.
    /// </summary>
    private StyleResolver styleResolver;

    /// <summary>
    /// Source of the entity finder used for fallbacks, and the document handed to each
    /// ParameterBinder.
    /// </summary>
    private IDocumentNode2 documentNode;
    public FormulaCompiler(StyleResolver converter, IDocumentNode2 harmonyDocument)
    {
        this.observerHost = converter.GetDefaults();
        this.styleResolver = converter;
        this.documentNode = harmonyDocument;
        // Chained assignment: both fields point to the same builder, which lets CompileAssignment
        // restore fileSink by copying writer into it.
        this.fileSink = this.writer = new ScriptTreeBuilder(this, converter, harmonyDocument);
    }

    /// <summary>
    /// Replaces only the writer. fileSink keeps the earlier builder until CompileAssignment's
    /// finally block copies writer into it.
    /// </summary>
    public void Process(IDocumentWriter currentTable)
    {
        this.writer = currentTable;
    }

    /// <summary>
    /// Parses the text source built from file as a select list and compiles it with CompileNode.
    /// Any exception is reported through ReportError and answered with a fallback
    /// XmlBindingContext, so the caller gets a loader either way.
    /// </summary>
    public IStreamLoader Open(string file)
    {
        try
        {
            // Parser pipeline, innermost first: the text source feeds RegexParser, TokenBuffer
            // buffers its output, and ExpressionParser reads from the buffer.
            ExpressionParser parser = new ExpressionParser(new TokenBuffer(new RegexParser(new TextSourceBase(file))));
            ChainLink current = parser.ParseSelectList();
            return this.CompileNode(current);
        }
        catch (Exception ex)
        {
            this.ReportError(ex);
            // The fallback comes from the document's entity finder under a fixed resource name. It
            // is cast to XmlBindingContext, so the finder must return one.
            XmlBindingContext bindingContext = (XmlBindingContext)((IEntityFinder2)this.documentNode.GetAttributes().GetEntityFinder()).FindEntity(string.Empty, ResourceStrings2.GetString(-923523906));
            // Binds the fallback to the same resolver and document this compiler was built with.
            bindingContext.SetSourceAndAnchor(this.styleResolver, this.documentNode);
            return bindingContext;
        }
    }

    /// <summary>
    /// Same flow and same fallback as the path overload; only the text source differs.
    /// </summary>
    public IStreamLoader Open(Stream stream)
    {
        try
        {
            ExpressionParser parser = new ExpressionParser(new TokenBuffer(new RegexParser(new TextStreamReader(stream))));
            ChainLink current = parser.ParseSelectList();
            return this.CompileNode(current);
        }
        catch (Exception ex)
        {
            this.ReportError(ex);
            XmlBindingContext bindingContext = (XmlBindingContext)((IEntityFinder2)this.documentNode.GetAttributes().GetEntityFinder()).FindEntity(string.Empty, ResourceStrings2.GetString(-923523906));
            bindingContext.SetSourceAndAnchor(this.styleResolver, this.documentNode);
            return bindingContext;
        }
    }

    /// <summary>
    /// Parses an insert clause instead of a select list and compiles it with CompileBlock, which
    /// collects declarations rather than building a document. On failure it reports the error and
    /// returns an EmptyStringList tied to the resolver.
    /// </summary>
    public IStringList Find(string file)
    {
        try
        {
            ExpressionParser parser = new ExpressionParser(new TokenBuffer(new RegexParser(new TextSourceBase(file))));
            ChainLink current = parser.ParseInsertClause();
            return this.CompileBlock(current);
        }
        catch (Exception ex)
        {
            this.ReportError(ex);
            return new EmptyStringList(this.styleResolver);
        }
    }

    private void ReportError(Exception exception)
    {
        // Errors keep the exception object alongside its message, unlike warnings.
        this.observerHost.Refresh(new Observer(exception.Message, exception));
    }

    private void ReportWarning(Exception exception)
    {
        // Warnings keep only the message text; the exception object is not passed on.
        this.observerHost.Detach(new Observer(exception.Message));
    }

    private void ReportWarning(string message)
    {
        this.observerHost.Detach(new Observer(message));
    }

    private void ReportUnexpectedEnd(string entityName)
    {
        // Formats the entity name into a resource message. TryHandleDirective calls this when a
        // tree of kind 57 arrives.
        this.observerHost.Detach(new Observer(string.Format(ResourceStrings2.GetString(-923581794), entityName)));
    }

    private void WriteExceptionInformation(string exceptionMessage)
    {
        this.observerHost.Detach(new Observer(exceptionMessage));
    }

    /// <summary>
    /// Compiles a whole select-list tree. It opens the document, compiles each top-level row as an
    /// instruction, then resets the writer and returns the builder's document. A row that throws
    /// UnexpectedTokenException or InvalidExpressionException becomes a warning and the remaining
    /// rows still compile; other exceptions reach Open's handler.
    /// </summary>
    internal IStreamLoader CompileNode(IDataTable analyzer)
    {
        this.writer.BeginDocument();
        // A kind 57 tree is reported as an unexpected end and none of its rows compile. The
        // document is still opened, reset and returned.
        if (!TryHandleDirective(analyzer))
        {
            for (int i = 0; i < analyzer.GetCount(); i++)
            {
                try
                {
                    this.CompileInstruction(analyzer.GetRow(i));
                }
                catch (UnexpectedTokenException e)
                {
                    this.ReportWarning(e);
                }
                catch (InvalidExpressionException e2)
                {
                    this.ReportWarning(e2);
                }
            }
        }
        // Reset runs before GetDocument, and the cast requires writer to be a ScriptTreeBuilder at
        // this point.
        this.writer.Reset();
        return ((ScriptTreeBuilder)this.writer).GetDocument();
    }

    /// <summary>
    /// Collects declarations from an insert-clause tree into a fresh ParameterBinder, which is
    /// installed as fileSink so CompileDeclaration writes into it. Only rows of kind 101 reach
    /// CompileEach, and other rows are skipped without a warning. The method returns the binder's
    /// GetBinder result.
    /// </summary>
    internal IStringList CompileBlock(IDataTable entitiesSectionAnalyzer)
    {
        ParameterBinder result = default;
        // Saved so the finally block can put back the sink that was active before, even when
        // compilation throws.
        IFileSink table = this.fileSink;
        try
        {
            ParameterBinder binder = new ParameterBinder(this.styleResolver, this.documentNode);
            result = binder;
            this.fileSink = result;
            for (int i = 0; i < entitiesSectionAnalyzer.GetCount(); i++)
            {
                IDataTable ent = entitiesSectionAnalyzer.GetRow(i);
                if (ent.GetDepth() == 101)
                {
                    CompileEach(ent);
                }
            }
            return result.GetBinder();
        }
        finally
        {
            // Restoring here means a failed block does not leave the binder installed for later
            // compilation.
            if (this.fileSink != table)
            {
                this.fileSink = table;
            }
        }
    }

    /// <summary>
    /// Dispatches one top-level row on its kind code. Kinds 0, 53 and 56 only give a warning with
    /// the row's label, and any kind not listed is ignored silently.
    /// </summary>
    internal void CompileInstruction(IDataTable analyzer)
    {
        switch (analyzer.GetDepth())
        {
            case 0:
                {
                    this.ReportWarning(analyzer.GetLabel());
                    break;
                }
            case 10:
                {
                    this.CompileConcatenated(analyzer);
                    break;
                }
            case 18:
                {
                    this.CompileNamespace(analyzer);
                    break;
                }
            case 25:
                {
                    this.CompileAssignment(analyzer);
                    break;
                }
            case 41:
                {
                    this.CompileScope(analyzer);
                    break;
                }
            case 47:
                {
                    this.CompileTable(analyzer);
                    break;
                }
            case 97:
                {
                    this.CompileCall(analyzer);
                    break;
                }
            case 67:
                {
                    this.CompileGroup(analyzer);
                    break;
                }
            case 84:
                {
                    this.CompileOperators(analyzer);
                    break;
                }
            case 74:
                {
                    this.CompileNameValue(analyzer);
                    break;
                }
            case 53:
            case 56:
                {
                    this.ReportWarning(analyzer.GetLabel());
                    break;
                }
        }
    }

    /// <summary>
    /// Compiles a group in two passes that share one index. The first pass collects locators from
    /// kind 68 rows until the first kind 97 row. The second pass starts at that row and compiles
    /// every kind 97 row. Rows [68, 68, 97, 22, 97] give two locators, then both 97 rows compile
    /// and the 22 row is skipped.
    /// </summary>
    internal void CompileGroup(IDataTable analyzer)
    {
        try
        {
            List<IResourceLocator> entityProperties = new List<IResourceLocator>();
            int i = 0;
            for (; i < analyzer.GetCount(); i++)
            {
                IDataTable lexAnalyzer = analyzer.GetRow(i);

                if (lexAnalyzer.GetDepth() == 68)
                {
                    // A new reader is made for each row; a null result means the row gave no
                    // locator, and it is left out.
                    ResourceLocatorReader reader = new ResourceLocatorReader();
                    IResourceLocator token = reader.Read(lexAnalyzer);
                    if (token != null)
                    {
                        entityProperties.Add(token);
                    }
                }
                else if (lexAnalyzer.GetDepth() == 97)
                {
                    break;
                }
            }
            // Locators are written before any nested call compiles, even when the list is empty.
            this.writer.WriteItems(entityProperties);
            // i carries on from where the first loop stopped, so the row that ended that loop is
            // compiled here and not skipped.
            for (; i < analyzer.GetCount(); i++)
            {
                IDataTable child = analyzer.GetRow(i);
                if (child.GetDepth() == 97)
                {
                    this.CompileInstruction(child);
                }
            }
            this.writer.EndGroup();
        }
        catch (Observer ex)
        {
            // An Observer thrown anywhere in the group becomes a warning, and the group's
            // remaining rows are abandoned.
            this.ReportWarning(ex);
        }
    }

    /// <summary>
    /// Compiles a header and then its declarations. Row 0's serialized text becomes the header, and
    /// row 1's declarations are written into the record that the header created. Wrong kinds in
    /// rows 0 or 1 only give warnings, and those rows are still used. A tree with no rows writes
    /// nothing.
    /// </summary>
    internal void CompileAssignment(IDataTable analyzer)
    {
        if (analyzer.GetCount() != 0)
        {
            IDataTable child = analyzer.GetRow(0);
            if (child.GetDepth() != 45)
            {
                // The warning names the parent row's kind, found by using the kind code as an
                // index into ExpressionParser.GetMemberNames().
                this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), ExpressionParser.GetMemberNames()[analyzer.GetDepth()]));
            }
            string lexemText = child.Serialize();
            child = analyzer.GetRow(1);
            if (child.GetDepth() != 101)
            {
                this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), ExpressionParser.GetMemberNames()[analyzer.GetDepth()]));
            }
            try
            {
                this.writer.WriteHeader(lexemText);
                // The header node just written is cast to CadSummaryRecord and wrapped in an
                // AttributeReader. The following CompileEach then sends each declaration's
                // WriteFile into that record instead of the writer.
                CadSummaryRecord blockRecord = (CadSummaryRecord)((ScriptTreeBuilder)this.writer).GetCurrentNode();
                this.fileSink = new AttributeReader(blockRecord);
                this.CompileEach(child);
                this.writer.EndGroup();
            }
            finally
            {
                // Runs even if compilation throws, so the AttributeReader never stays installed;
                // the sink goes back to writer itself, not to a saved value.
                if (this.fileSink != this.writer)
                {
                    this.fileSink = this.writer;
                }
            }
        }
    }

    /// <summary>
    /// Flushes the writer, compiles row 0's declarations into the current sink and closes the
    /// group. EndGroup runs even when the tree has no rows.
    /// </summary>
    internal void CompileScope(IDataTable analyzer)
    {
        this.writer.Flush();
        if (analyzer.GetCount() != 0)
        {
            IDataTable child = analyzer.GetRow(0);
            if (child.GetDepth() != 101)
            {
                this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), ExpressionParser.GetMemberNames()[analyzer.GetDepth()]));
            }
            this.CompileEach(child);
        }
        this.writer.EndGroup();
    }

    /// <summary>
    /// Writes one attribute. With a single row the name is empty and that row gives the value;
    /// otherwise row 0's label is the name and row 1 gives the value. A kind 113 value is described
    /// as a list and any other as its label's text, both built with no parent value. Rows after row
    /// 1 are ignored.
    /// </summary>
    internal void CompileNameValue(IDataTable analyzer)
    {
        string listName;
        string listClass;
        if (analyzer.GetCount() == 1)
        {
            listName = string.Empty;
            analyzer = analyzer.GetRow(0);
            if (analyzer.GetDepth() == 113)
            {
                listClass = ChildCollector.FromList(null, analyzer).GetDescription();
            }
            else
            {
                listClass = ChildCollector.FromText(null, analyzer.GetLabel()).GetDescription();
            }
        }
        else
        {
            listName = analyzer.GetRow(0).GetLabel();
            analyzer = analyzer.GetRow(1);
            if (analyzer.GetDepth() == 113)
            {
                listClass = ChildCollector.FromList(null, analyzer).GetDescription();
            }
            else
            {
                listClass = ChildCollector.FromText(null, analyzer.GetLabel()).GetDescription();
            }
        }
        this.writer.WriteAttribute(listName, listClass);
    }

    internal void CompileNamespace(IDataTable analyzer)
    {
        // Drops the first 10 and the last 2 characters of the label, so a 20-character label
        // yields the 8 characters at indices 10 to 17. The label must be at least 12 characters
        // long, or Substring throws ArgumentOutOfRangeException.
        string sectionName = analyzer.GetLabel().Substring(10, analyzer.GetLabel().Length - 12);
        this.writer.WriteSectionName(sectionName);
        this.writer.EndGroup();
    }

    /// <summary>
    /// Builds one rule from the kind 45 and 90 rows and compiles kind 101 rows as declarations as
    /// it reaches them. Other rows give a warning naming the parent's kind, not the row's. The rule
    /// is written as a single node only if some row produced one.
    /// </summary>
    internal void CompileOperators(IDataTable analyzer)
    {
        this.writer.StartGroup();
        int currentIndex = 0;
        CommandNodeBase rule = null;
        while (currentIndex < analyzer.GetCount())
        {
            IDataTable child = analyzer.GetRow(currentIndex++);
            var currentLexemTypeLocal = child.GetDepth();
            if (currentLexemTypeLocal == 45 || currentLexemTypeLocal == 90)
            {
                // Each row merges with or wraps the rule built from the rows before it, so row
                // order decides the shape of the result.
                rule = this.ParseNode(child, rule);
            }
            else if (currentLexemTypeLocal == 101)
            {
                this.CompileEach(child);
            }
            else
            {
                this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), ExpressionParser.GetMemberNames()[analyzer.GetDepth()]));
            }
        }
        if (rule != null)
        {
            this.writer.WriteNodes(new IResourceDescriptor[]
            {
                rule
            });
        }
        this.writer.EndGroup();
    }

    /// <summary>
    /// Joins the serialized form of every row into one element name, so rows serializing to "a",
    /// "-" and "b" give "a-b". A tree with no rows serializes itself instead.
    /// </summary>
    internal void CompileConcatenated(IDataTable analyzer)
    {
        System.Text.StringBuilder value = new System.Text.StringBuilder();
        if (analyzer.GetCount() == 0)
        {
            value.Append(analyzer.Serialize());
        }
        else
        {
            for (int i = 0; i < analyzer.GetCount(); i++)
            {
                value.Append(analyzer.GetRow(i).Serialize());
            }
        }
        this.writer.StartElement(value.ToString());
        this.writer.EndGroup();
    }

    /// <summary>
    /// Parses a call's rule list. Row 0 starts the current rule, and each kind 99 row closes that
    /// rule and starts the next one. Operator rows of kinds 30, 19, 5 and 89 take the following row
    /// and combine it with the current rule, left to right. A kind 101 row ends the scan, and its
    /// declarations compile after the rules are written. Kinds 0 and 56 throw
    /// UnexpectedTokenException, which CompileNode turns into a warning.
    /// </summary>
    internal void CompileCall(IDataTable analyzer)
    {
        int num;
        IDataTable child;
        CommandNodeBase rule;
        List<IResourceDescriptor>
            list = new List<IResourceDescriptor>();
        rule = this.ParseExpression(analyzer.GetRow(0));
        num = 1;
        IDataTable nextChild = null;
        bool nextChildExists = false;
        // A do-while, so row 1 is read even when the tree has only one row.
        do
        {
            child = analyzer.GetRow(num);
            switch (child.GetDepth())
            {
                case 0:
                case 56:
                    {
                        throw new UnexpectedTokenException(child.GetLabel());
                    }
                case 99:
                    {
                        // Example: rows [e0, 30, e2, 99, 101] first give rule = Sequence(e0, e2).
                        // The 99 row then pushes that rule and becomes the new rule, and the 101
                        // row stops the loop, leaving list = [Sequence(e0, e2), rule of row 3].
                        list.Add(rule);
                        rule = this.ParseExpression(child);
                        break;
                    }
                case 30:
                    {
                        // The operand is the row after the operator; this ++num together with the
                        // one at the end of the loop steps past both rows.
                        ++num;
                        child = analyzer.GetRow(num);
                        rule = this.nodeFactory.CreateSequence(rule, this.ParseExpression(child));
                        break;
                    }
                case 19:
                    {
                        ++num;
                        child = analyzer.GetRow(num);
                        rule = this.nodeFactory.CreatePairing(rule, this.ParseExpression(child));
                        break;
                    }
                case 5:
                    {
                        ++num;
                        child = analyzer.GetRow(num);
                        rule = this.nodeFactory.CreateAlternative(rule, this.ParseExpression(child));
                        break;
                    }
                case 89:
                    {
                        ++num;
                        child = analyzer.GetRow(num);
                        rule = this.nodeFactory.CreateRepeat(rule, this.ParseExpression(child));
                        break;
                    }
                case 101:
                    {
                        // Saved instead of compiled at once so the rules are written first; the
                        // flag ends the loop.
                        nextChild = child;
                        nextChildExists = true;
                        break;
                    }
            }
            ++num;
        }
        while (!(num >= analyzer.GetCount() | nextChildExists));

        // EndDocument is called before the rules are written, and the last pending rule is added
        // to the list only after it.
        this.writer.EndDocument();
        list.Add(rule);
        this.writer.WriteNodes(list.ToArray());
        if (nextChild != null)
        {
            this.CompileEach(nextChild);
        }
        this.writer.EndGroup();
    }

    /// <summary>
    /// Compiles a declaration block. Kind 29 rows go to CompileDeclaration and any other kind gives
    /// a warning and is skipped. A kind 0 row gives a warning with its label and abandons the rest
    /// of the block. The row count is read once, before the loop.
    /// </summary>
    internal void CompileEach(IDataTable analyzer)
    {
        for (int i = analyzer.GetCount(), j = 0; j < i; ++j)
        {
            IDataTable child = analyzer.GetRow(j);
            if (child.GetDepth() == 0)
            {
                this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), child.GetLabel()));
                return;
            }
            if (child.GetDepth() != 29)
            {
                this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), ExpressionParser.GetMemberNames()[child.GetDepth()]));
            }
            else
            {
                this.CompileDeclaration(child);
            }
        }
    }

    /// <summary>
    /// Reads one declaration in a fixed row order: an optional kind 117 row, an optional kind 39
    /// marker, a kind 45 key row, then a kind 116 value row. A row out of that order gives a
    /// warning and drops the declaration, and fewer than 2 rows give a warning at once. The key and
    /// value go to the installed IFileSink, so the caller decides whether they reach the builder, a
    /// ParameterBinder or an AttributeReader.
    /// </summary>
    internal void CompileDeclaration(IDataTable analyzer)
    {
        if (analyzer.GetCount() <= 1)
        {
            this.ReportWarning(ResourceStrings2.GetString(-923581470));
        }
        else
        {
            IDataTable param1;
            IValueAccessor propertyValue = null;
            bool isUnnamed = false;
            int i = 0;
            param1 = analyzer.GetRow(i);
            if (param1.GetDepth() == 117)
            {
                param1 = analyzer.GetRow(++i);
            }
            // Only one marker word is accepted, compared after lowercasing the marker's first
            // child label. It sets the unnamed flag passed to WriteFile; any other word gives a
            // warning and ends the declaration.
            if (param1.GetDepth() == 39)
            {
                if (param1.GetRow(0).GetLabel().ToLowerInvariant() == ResourceStrings2.GetString(-923509541))
                {
                    isUnnamed = true;
                    param1 = analyzer.GetRow(++i);
                }
                else
                {
                    this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581490), param1.GetRow(0).GetLabel()));
                    return;
                }
            }
            string propertyKey;
            if (param1.GetDepth() == 45)
            {
                ChainLink param2 = (ChainLink)param1;
                // The key is the unescaped text of the row's inner RouteSegment, and the casts
                // require the row to be a ChainLink holding one.
                propertyKey = ((RouteSegment)param2.GetInner()).GetUnescapedText();
                param1 = analyzer.GetRow(++i);
            }
            else
            {
                this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), ExpressionParser.GetMemberNames()[param1.GetDepth()]));
                return;
            }
            if (param1.GetDepth() == 116)
            {
                try
                {
                    // Each operand gets the value built so far as its parent, so operands a, b, c
                    // yield c chained on b chained on a.
                    for (int j = 0; j < param1.GetCount(); j++)
                    {
                        propertyValue = this.CompileOperand(param1.GetRow(j), propertyValue);
                    }

                    // When the final value has a parent, it is replaced by its GetNext result
                    // before it is written.
                    if (propertyValue != null && propertyValue.GetParent() != null)
                    {
                        propertyValue = propertyValue.GetNext();
                    }
                    string parsedKey;
                    // If CommandLineParser accepts the key, the parsed name it returns replaces
                    // the key.
                    if (CommandLineParser.TryParse(propertyKey, out BorderStyle borderStyle, out parsedKey))
                    {
                        propertyKey = parsedKey;
                    }
                    this.fileSink.WriteFile(propertyKey, propertyValue, isUnnamed);
                    return;
                }
                catch (UnexpectedTokenException)
                {
                    // Token errors are rethrown unchanged so they reach CompileNode's per-row
                    // handler; only Observer failures become a warning here.
                    throw;
                }
                catch (Observer propertyValueException)
                {
                    this.ReportWarning(propertyValueException);
                    return;
                }
            }
            // Reached when the row after the key is not kind 116; the warning names the
            // declaration's own kind.
            this.ReportWarning(string.Format(ResourceStrings2.GetString(-923581871), ExpressionParser.GetMemberNames()[analyzer.GetDepth()]));
        }
    }

    /// <summary>
    /// Turns one operand row into a value chained onto parentPropertyValue, choosing the
    /// ChildCollector builder by kind. The text is the RouteSegment's unescaped text when the inner
    /// value is one, and its name otherwise. A missing inner value or an unknown kind throws an
    /// index error, but kind 0 throws UnexpectedTokenException instead.
    /// </summary>
    internal IValueAccessor CompileOperand(IDataTable defLexem, IValueAccessor parentPropertyValue)
    {
        string text = null;
        IIdentityProperties baseLexem = ((ChainLink)defLexem).GetInner();
        if (baseLexem == null)
        {
            throw CharTables.CreateIndexError(defLexem.GetDepth(), defLexem.GetLabel());
        }

        RouteSegment segment = baseLexem as RouteSegment;
        if (segment != null)
        {
            text = segment.GetUnescapedText();
        }
        else
        {
            text = baseLexem.GetName();
        }

        IValueAccessor propertyValue = null;
        int defLexemId = defLexem.GetDepth();
        switch (defLexemId)
        {
            case 105:
                {
                    propertyValue = ChildCollector.FromText(parentPropertyValue, text);
                    break;
                }
            case 45:
                {
                    // A kind 45 operand whose label is 7 characters long and whose text equals a
                    // fixed resource string becomes typed text with code 12. Every other kind 45
                    // operand becomes a name.
                    if (defLexem.GetLabel().Length == 7 && ResourceStrings2.GetString(-923505627) == text)
                    {
                        propertyValue = ChildCollector.FromTypedText(parentPropertyValue, (short)12, ResourceStrings2.GetString(-923505627));
                    }
                    else
                    {
                        propertyValue = ChildCollector.FromName(parentPropertyValue, text);
                    }
                    break;
                }
            case 113:
                {
                    propertyValue = ChildCollector.FromList(parentPropertyValue, defLexem);
                    break;
                }
            case 44:
                {
                    propertyValue = ChildCollector.FromIdentifier(parentPropertyValue, defLexem);
                    break;
                }
            case 63:
                {
                    propertyValue = ChildCollector.FromOptions(parentPropertyValue, defLexem);
                    break;
                }
            case 31:
            case 79:
            case 87:
                {
                    propertyValue = ChildCollector.FromNumber(parentPropertyValue, defLexem);
                    break;
                }
            case 22:
                {
                    // Kind 22 ignores the row's text and always uses a fixed resource string with
                    // type code 0.
                    propertyValue = ChildCollector.FromTypedText(parentPropertyValue, (short)0, ResourceStrings2.GetString(-923330500));
                    break;
                }
            case 42:
                {
                    // Function calls go to CompileFunction because they carry an argument
                    // subexpression.
                    propertyValue = this.CompileFunction(defLexem, parentPropertyValue);
                    break;
                }
            case 69:
                {
                    // Kinds 69, 88 and 103 keep the row's text and differ only in type code: 2, 1
                    // and 4.
                    propertyValue = ChildCollector.FromTypedText(parentPropertyValue, (short)2, text);
                    break;
                }
            case 88:
                {
                    propertyValue = ChildCollector.FromTypedText(parentPropertyValue, (short)1, text);
                    break;
                }
            case 103:
                {
                    propertyValue = ChildCollector.FromTypedText(parentPropertyValue, (short)4, text);
                    break;
                }

            default:
                {
                    if (defLexem.GetDepth() == 0)
                    {
                        throw new UnexpectedTokenException(defLexem.GetLabel());
                    }
                    throw CharTables.CreateIndexError(defLexem.GetDepth(), defLexem.GetLabel());
                }
        }
        return propertyValue;
    }

    /// <summary>
    /// Compiles a function call: the label is the name, and the optional first row is the argument
    /// subexpression. Two names, matched case-insensitively against resource strings, become
    /// builtins 27 and 38. Every other name becomes an ordinary function value.
    /// </summary>
    internal IValueAccessor CompileFunction(IDataTable analyzer, IValueAccessor parentPropertyValue)
    {
        string currentLexemText = analyzer.GetLabel();
        IValueAccessor childProperty = null;
        if (analyzer.GetCount() != 0)
        {
            childProperty = this.CompileSubexpression(analyzer.GetRow(0));
        }
        // The first and second characters filter names before the full comparison. The label must
        // be non-empty, and a label starting with R or r needs a second character, or indexing
        // throws.
        switch (currentLexemText[0])
        {
            case 'R':
            case 'r':
                {
                    switch (currentLexemText[1])
                    {
                        case 'G':
                        case 'g':
                            {
                                if (currentLexemText.Equals(ResourceStrings2.GetString(-923581534), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return ChildCollector.FromBuiltin(parentPropertyValue, 27, childProperty);
                                }
                                break;
                            }
                        case 'E':
                        case 'e':
                            {
                                if (currentLexemText.Equals(ResourceStrings2.GetString(-923505609), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return ChildCollector.FromBuiltin(parentPropertyValue, 38, childProperty);
                                }
                                break;
                            }
                    }
                    break;
                }
        }
        // Reached by names that passed the character filter but failed the full comparison, and by
        // all other names.
        return ChildCollector.FromFunction(parentPropertyValue, currentLexemText, childProperty);
    }

    /// <summary>
    /// Folds a kind 116 row's operands into one chain, as CompileDeclaration does, and returns the
    /// GetNext of the final value. An empty row returns null, and any other kind throws an index
    /// error.
    /// </summary>
    internal IValueAccessor CompileSubexpression(IDataTable defLexem)
    {
        if (defLexem.GetDepth() != 116)
        {
            throw CharTables.CreateIndexError(defLexem.GetDepth(), defLexem.GetLabel());
        }
        int num = 0;
        IValueAccessor param1 = null;
        while (num < defLexem.GetCount())
        {
            IDataTable child = defLexem.GetRow(num++);
            param1 = this.CompileOperand(child, param1);
        }
        if (param1 != null)
        {
            return param1.GetNext();
        }
        return null;
    }

    /// <summary>
    /// Builds a rule from defnParent's rows starting at defnIndex, folding each into the previous
    /// one; defnIndex must be a valid row index.
    /// </summary>
    internal CommandNodeBase ParseChain(IDataTable defnParent, int defnIndex)
    {
        CommandNodeBase rule = this.ParseNode(defnParent.GetRow(defnIndex++), null);
        while (defnIndex < defnParent.GetCount())
        {
            IDataTable child = defnParent.GetRow(defnIndex++);
            rule = this.ParseNode(child, rule);
        }
        return rule;
    }

    /// <summary>
    /// Folds all children of a rule row into one rule, starting from row 0, which must exist. A
    /// kind 0 row throws InvalidExpressionException, and a single child's rule is returned as it
    /// is.
    /// </summary>
    internal CommandNodeBase ParseExpression(IDataTable defnLexem)
    {
        if (defnLexem.GetDepth() == 0)
        {
            throw new InvalidExpressionException(defnLexem.GetLabel());
        }
        CommandNodeBase rule = this.ParseNode(defnLexem.GetRow(0), null);
        if (defnLexem.GetCount() == 1)
        {
            return rule;
        }
        for (int i = 1; i < defnLexem.GetCount(); i++)
        {
            IDataTable child = defnLexem.GetRow(i);
            rule = this.ParseNode(child, rule);
        }
        return rule;
    }

    /// <summary>
    /// Turns one rule row into either a node or a matcher and combines it with currentDefinition. A
    /// node is merged after the current rule; a matcher wraps it. A kind that produces neither
    /// returns currentDefinition unchanged, so unhandled kinds are skipped without notice.
    /// </summary>
    internal CommandNodeBase ParseNode(IDataTable entryLexem, CommandNodeBase currentDefinition)
    {
        CommandNodeBase node = null;
        IStringMatcher matcher = null;
        int key = entryLexem.GetDepth();
        switch (key)
        {
            case 11:
                {
                    matcher = this.ParseReference(entryLexem);
                    break;
                }
            case 20:
                {
                    matcher = this.matcherFactory.CreateKinPair(null, RouteSegment.GetSkippedFirstCharacterAlt(entryLexem));
                    break;
                }
            case 33:
                {
                    // An optional leading kind 78 row supplies a class name: empty when that row
                    // has no children, and null when there is no such row. A kind 8 value then
                    // yields a class-only node; anything else yields a string pair with the
                    // value's full text.
                    IDataTable valueLexem = entryLexem.GetRow(0);
                    string className = null;
                    if (valueLexem.GetDepth() == 78)
                    {
                        className = valueLexem.GetCount() == 0 ? string.Empty : RouteSegment.GetFullText(valueLexem.GetRow(0));
                        valueLexem = entryLexem.GetRow(1);
                    }
                    if (valueLexem.GetDepth() == 8)
                    {
                        node = this.nodeFactory.CreateFromString(className);
                    }
                    else
                    {
                        node = this.nodeFactory.CreateStringPair(className, RouteSegment.GetFullText(valueLexem));
                    }
                    break;
                }
            case 44:
                {
                    // Kinds 20 and 44 both pass the text without its first character, through
                    // different RouteSegment helpers.
                    matcher = this.matcherFactory.CreateAarsPair(null, RouteSegment.GetSkippedFirstCharacter(entryLexem));
                    break;
                }
            case 45:
                {
                    node = this.nodeFactory.CreateStringPair(null, RouteSegment.GetFullText(entryLexem));
                    break;
                }
            case 90:
                {
                    // A kind 90 row with no children takes over the rows that follow it in its
                    // owner, starting one past GetCapacity. siblingIndex never changes, so the
                    // loop ends only when the owner's count falls to it.
                    if (entryLexem.GetCount() == 0)
                    {
                        int siblingIndex = entryLexem.GetCapacity() + 1;
                        IDataTable owner = entryLexem.GetOwner();
                        while (siblingIndex < owner.GetCount())
                        {
                            IDataTable sibling = owner.GetRow(siblingIndex);
                            owner.GetValue(siblingIndex);
                            entryLexem.Append(sibling);
                        }
                    }
                    // The name row comes after an optional kind 117 row; after the ++ below,
                    // position points at the row following the name.
                    int position = 0;
                    if (entryLexem.GetRow(position).GetDepth() == 117)
                    {
                        position++;
                    }
                    string entryName = entryLexem.GetRow(position).GetLabel();
                    string parsedName;
                    BorderStyle borderStyle;
                    if (CommandLineParser.TryParse(entryName, out borderStyle, out parsedName))
                    {
                        entryName = parsedName;
                    }
                    position++;
                    // span is clamped to 1 or 2: end 7 and index 5 give 2, while a span of 0, a
                    // negative span or 5 all become 1.
                    int span = entryLexem.GetEndIndex() - entryLexem.GetIndex();
                    if (span > 2 || span <= 0)
                    {
                        span = 1;
                    }
                    string lowered = entryName.ToLowerInvariant();
                    // With span 1 the lowercased name is compared with fixed resource strings;
                    // each match selects a matcher, and a name that matches none becomes a
                    // text-range node.
                    if (span == 1)
                    {
                        if (lowered == ResourceStrings2.GetString(-923506202))
                        {
                            matcher = this.matcherFactory.CreateVxp();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506418))
                        {
                            matcher = this.matcherFactory.CreateSge();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923505992))
                        {
                            matcher = this.matcherFactory.CreatePaq();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506188))
                        {
                            matcher = this.matcherFactory.CreateBsh();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506403))
                        {
                            matcher = this.matcherFactory.CreateQsd();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506025))
                        {
                            matcher = this.matcherFactory.CreateBnx();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923337632))
                        {
                            matcher = this.matcherFactory.CreateMbo();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923520734))
                        {
                            matcher = this.matcherFactory.CreateUun();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923505942))
                        {
                            // These four matchers take a ComponentSpec that ParseComponentSpec
                            // builds from rows 1 onward.
                            matcher = this.matcherFactory.CreateHjz(ParseComponentSpec(entryLexem));
                        }
                        else if (lowered == ResourceStrings2.GetString(-923505927))
                        {
                            matcher = this.matcherFactory.CreateTlj(ParseComponentSpec(entryLexem));
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506005))
                        {
                            matcher = this.matcherFactory.CreateZbq(ParseComponentSpec(entryLexem));
                        }
                        else if (lowered == ResourceStrings2.GetString(-923505965))
                        {
                            matcher = this.matcherFactory.CreateEvx(ParseComponentSpec(entryLexem));
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506379))
                        {
                            // Collects the labels of rows 1 onward and leaves out kind 22 rows, so
                            // rows [name, x, 22, y] give [x, y].
                            List<string> names = new List<string>();
                            int childIndex = 1;
                            while (childIndex < entryLexem.GetCount())
                            {
                                IDataTable item = entryLexem.GetRow(childIndex++);
                                if (item.GetDepth() != 22)
                                {
                                    names.Add(item.GetLabel());
                                }
                            }
                            matcher = this.matcherFactory.CreateAzg(names);
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506613))
                        {
                            // Builds a nested rule from the rows after the name and wraps it. A
                            // chain with version 9, or a version 0 chain whose second part is a
                            // NegatedFilter2, is rejected with the matcher's pattern. Version 0
                            // chains must be CombinedSource for the cast.
                            CommandNodeBase chain = this.ParseChain(entryLexem, position);
                            matcher = this.matcherFactory.CreateAbqh(chain);
                            if (chain.GetVersion() == 9)
                            {
                                throw new InvalidExpressionException(matcher.GetPattern());
                            }
                            if (chain.GetVersion() == 0 && ((CombinedSource)chain).GetSecond() is NegatedFilter2)
                            {
                                throw new InvalidExpressionException(matcher.GetPattern());
                            }
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506668))
                        {
                            matcher = this.matcherFactory.CreateDzf();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923517906))
                        {
                            matcher = this.matcherFactory.CreateYxy();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506471))
                        {
                            matcher = this.matcherFactory.CreateFzu();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506363))
                        {
                            matcher = this.matcherFactory.CreateUxr();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506173))
                        {
                            matcher = this.matcherFactory.CreateRkv();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506351))
                        {
                            matcher = this.matcherFactory.CreateXrp();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506059))
                        {
                            matcher = this.matcherFactory.CreateMoy();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506076))
                        {
                            matcher = this.matcherFactory.CreateIcm();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506316))
                        {
                            matcher = this.matcherFactory.CreateDou();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506106))
                        {
                            matcher = this.matcherFactory.CreateDqk();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506093))
                        {
                            matcher = this.matcherFactory.CreateBtb();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506124))
                        {
                            matcher = this.matcherFactory.CreateAarr();
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506629))
                        {
                            // This matcher takes the label of the row right after the name.
                            matcher = this.matcherFactory.CreateEgz(entryLexem.GetRow(position).GetLabel());
                        }
                        else if (lowered == ResourceStrings2.GetString(-923506688))
                        {
                            matcher = this.matcherFactory.CreateVtt();
                        }
                        else
                        {
                            node = this.nodeFactory.CreateTextRange(null, entryName);
                        }
                    }
                    else
                    {
                        // With span 2 the name that builds the label list above is rejected; every
                        // other name becomes a text-range node.
                        if (lowered == ResourceStrings2.GetString(-923506379))
                        {
                            throw new InvalidExpressionException(entryName);
                        }
                        node = this.nodeFactory.CreateTextRange(null, entryName);
                    }
                    break;
                }
        }
        if (node != null)
        {
            if (currentDefinition == null)
            {
                return node;
            }
            // The merge keeps the earlier rule first and the new node after it.
            return this.nodeFactory.CreateMerge(currentDefinition, node);
        }
        if (matcher != null)
        {
            if (currentDefinition == null)
            {
                // A matcher needs a node to wrap, so the first matcher in a chain wraps a default
                // node.
                currentDefinition = this.nodeFactory.CreateDefault();
            }
            return this.nodeFactory.CreateWrapped(currentDefinition, matcher);
        }
        return currentDefinition;
    }

    /// <summary>
    /// Builds a reference matcher from an optional kind 78 prefix and a name row, followed by
    /// nothing or by exactly an operator row and a value row. The operator's kind picks one of six
    /// triple matchers, and any other operator kind throws an index error. Rows [78, name, 35-row,
    /// value] give num 1 and count 4, so 1 == 4 - 3 and CreateJbvTriple runs.
    /// </summary>
    internal IStringMatcher ParseReference(IDataTable valueLexem)
    {
        int num;
        string text = null;
        num = 0;
        if (valueLexem.GetRow(num).GetDepth() == 78)
        {
            // The prefix text is empty when the prefix has no children; without a prefix, text
            // stays null.
            text = valueLexem.GetRow(num).GetCount() == 0 ? string.Empty : valueLexem.GetRow(num).GetRow(0).GetLabel();
            num++;
        }
        string csvString = valueLexem.GetRow(num).GetLabel();
        if (num == valueLexem.GetCount() - 1)
        {
            return this.matcherFactory.CreateAsqPair(text, csvString);
        }
        // Any trailing row count other than zero or two throws with the serialized row.
        if (num != valueLexem.GetCount() - 3)
        {
            throw new UnexpectedTokenException(valueLexem.Serialize());
        }
        int tokenId;
        // The compared value is the description of the value row's label read as text, not the raw
        // label.
        string cData = ChildCollector.FromText(null, valueLexem.GetRow(num + 2).GetLabel()).GetDescription();
        tokenId = valueLexem.GetRow(num + 1).GetDepth();
        switch (tokenId)
        {
            case 35:
                {
                    return this.matcherFactory.CreateJbvTriple(text, csvString, cData);
                }
            case 49:
                {
                    return this.matcherFactory.CreateAaazTriple(text, csvString, cData);
                }
            case 28:
                {
                    return this.matcherFactory.CreateMmcTriple(text, csvString, cData);
                }
            case 104:
                {
                    return this.matcherFactory.CreateXceTriple(text, csvString, cData);
                }
            case 34:
                {
                    return this.matcherFactory.CreateBunTriple(text, csvString, cData);
                }
            case 24:
                {
                    return this.matcherFactory.CreateMtgTriple(text, csvString, cData);
                }
            default:
                {
                    throw CharTables.CreateIndexError(valueLexem.GetRow(num + 1));
                }
        }
    }

    /// <summary>
    /// With exactly two rows, the second row's label is parsed. Otherwise each row from index 1 is
    /// appended through StringBuilder.Append(object), which uses the row's ToString rather than its
    /// label, and the joined text is parsed.
    /// </summary>
    private static ComponentSpec ParseComponentSpec(IDataTable analyzer)
    {
        if (analyzer.GetCount() == 2)
        {
            return ComponentSpec.Parse(analyzer.GetRow(1).GetLabel());
        }
        int i = 1;
        System.Text.StringBuilder binaryData = new System.Text.StringBuilder();
        while (i < analyzer.GetCount())
        {
            binaryData.Append(analyzer.GetRow(i++));
        }
        return ComponentSpec.Parse(binaryData.ToString());
    }

    /// <summary>
    /// For a kind 57 tree, reports an unexpected end and returns true, which makes CompileNode skip
    /// its rows. Any other kind returns false and has no side effects.
    /// </summary>
    internal bool TryHandleDirective(IDataTable analyzer)
    {
        if (analyzer.GetDepth() == 57)
        {
            this.ReportUnexpectedEnd(analyzer.GetLabel());
            return true;
        }
        return false;
    }
    
}
