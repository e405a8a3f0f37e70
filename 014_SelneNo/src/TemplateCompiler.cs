/*
 * Compiles template text into a program scope by walking a parsed node tree and driving a builder.
 * ParseText and ParseStream chain a text or stream cursor through PatternParser, LinkedNodeCursor
 * and GrammarParser, then BuildResult sends each top-level node by its rank to a Process method;
 * ParseTextToValue feeds BuildScope instead. Process methods open builder nodes and close them
 * with a matching ExitNode, while declarations inside bodies go through ProcessChildren and
 * ProcessDeclaration to whatever object the writer field holds at that moment. ProcessAssignment
 * and BuildScope swap that writer for a while and put one back in a finally block. BuildExpression
 * and BuildTerm fold expression parts into one processor through mulFactory, and BuildOperand
 * folds value items into an operand chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Builder and writer state changes during a compile, so an included resource gets its own compiler
/// in ProcessIncludeDirective rather than reusing this one.
/// </summary>
internal sealed class TemplateCompiler : BaseProcessor
{
    /// <summary>
    /// Receives the Push, Enter and Exit calls, which each handler pairs with an ExitNode.
    /// BuildResult, ProcessAssignment and ProcessIncludeDirective cast it to ProgramBuilder, so a
    /// replacement set through SetWriter has to be one for those paths.
    /// </summary>
    private BuilderBase builder;
    /// <summary>
    /// Target of ProcessDeclaration's Write calls. It starts as the same object as builder and is
    /// replaced for a while by a ShorthandApplier or a QueryDispatcher.
    /// </summary>
    private IWriter writer;
    /// <summary>
    /// Every Report method sends its exception here: fatal for parse failures, plain errors for
    /// per-node failures.
    /// </summary>
    private IErrorSink errorSink;
    private StyleResolver resolver;
    /// <summary>
    /// Null when the one-argument constructor is used. It is passed on to ProgramBuilder,
    /// QueryDispatcher and nested compilers, and the parse-failure fallback reads it directly.
    /// </summary>
    private IConfigNode config;
    /// <summary>
    /// Chains to the two-argument constructor with a null config.
    /// </summary>
    public TemplateCompiler(StyleResolver resolver) : this(resolver, null)
    {
    }
    /// <summary>
    /// Combines processors, for example difference, options and the four chain combinators in
    /// ProcessQueryChain.
    /// </summary>
    private MulFactory mulFactory = MulFactory.Instance();
    /// <summary>
    /// Creates the identities that BuildTerm and BuildColumnSpec attach to processors.
    /// </summary>
    private NodeFactory nodeFactory = NodeFactory.Instance();
    /// <summary>
    /// Created once per compiler and handed out unchanged by Factory().
    /// </summary>
    private KhpFactory khpFactory = KhpFactory.CreateFactory();
    public TemplateCompiler(StyleResolver resolver, IConfigNode config)
    {
        // Errors are collected wherever the resolver's options put them, not inside this compiler.
        errorSink = resolver.GetOptions();
        this.resolver = resolver;
        this.config = config;
        // Both fields point to one ProgramBuilder, which is what the finally block in
        // ProcessAssignment compares writer against when it restores it.
        writer = builder = new ProgramBuilder(this, resolver, config);
    }
    /// <summary>
    /// Replaces only the builder field; the writer field keeps its current object.
    /// </summary>
    public void SetWriter(BuilderBase value)
    {
        builder = value;
    }
    /// <summary>
    /// Any exception from parsing or from BuildResult is reported as fatal. The caller then gets a
    /// freshly initialized empty scope instead of the exception.
    /// </summary>
    public IStreamReader ParseText(string text)
    {
        try
        {
            GrammarParser parser = new GrammarParser(new LinkedNodeCursor(new PatternParser(new TextCursor(text))));
            WrapperNode root = parser.ParseClauses();
            return BuildResult(root);
        }
        catch (Exception ex)
        {
            ReportException(ex);
            // The fallback scope is created by name lookup in the config's definitions and then
            // initialized with the same resolver and config.
            ExecutionScope2 scope = (ExecutionScope2)((IDefinitionLookup)config.GetMetadata().GetDefinitions()).CreateInstance(string.Empty, StringTable.GetString(1522927336));
            scope.Initialize(resolver, config);
            return scope;
        }
    }
    /// <summary>
    /// Same flow as ParseText, but text comes from the stream. The stream is not disposed here, so
    /// the caller keeps ownership; ProcessIncludeDirective disposes its own.
    /// </summary>
    public IStreamReader ParseStream(Stream input)
    {
        try
        {
            GrammarParser parser = new GrammarParser(new LinkedNodeCursor(new PatternParser(new StreamTextReader2(input))));
            WrapperNode root = parser.ParseClauses();
            return BuildResult(root);
        }
        catch (Exception ex)
        {
            ReportException(ex);
            ExecutionScope2 scope = (ExecutionScope2)((IDefinitionLookup)config.GetMetadata().GetDefinitions()).CreateInstance(string.Empty, StringTable.GetString(1522927336));
            scope.Initialize(resolver, config);
            return scope;
        }
    }
    /// <summary>
    /// Uses ParseSources rather than ParseClauses and compiles through BuildScope. On failure the
    /// fatal report is followed by a LoaderWrapper over the resolver.
    /// </summary>
    public IStringList2 ParseTextToValue(string text)
    {
        try
        {
            GrammarParser parser = new GrammarParser(new LinkedNodeCursor(new PatternParser(new TextCursor(text))));
            WrapperNode root = parser.ParseSources();
            return BuildScope(root);
        }
        catch (Exception ex)
        {
            ReportException(ex);
            return new LoaderWrapper(resolver);
        }
    }
    /// <summary>
    /// Returns the same instance on every call.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public KhpFactory Factory()
    {
        return khpFactory;
    }
    /// <summary>
    /// Fatal, and it keeps the original exception as the inner one. The ReportError overloads below
    /// are non-fatal and keep only the message.
    /// </summary>
    private void ReportException(Exception ex)
    {
        errorSink.AddFatal(new CodecException2(ex.Message, ex));
    }
    private void ReportError(Exception ex)
    {
        errorSink.AddError(new CodecException2(ex.Message));
    }
    private void ReportError(string message)
    {
        errorSink.AddError(new CodecException2(message));
    }
    /// <summary>
    /// The table entry is used as a one-placeholder format string filled with value.
    /// </summary>
    private void ReportFormattedError(string value)
    {
        errorSink.AddError(new CodecException2(string.Format(StringTable.GetString(1523000186), (object)value)));
    }
    /// <summary>
    /// CreateScope must come first and Finish last, so the scope is returned even when there are no
    /// children. A TextStyle2 or NamedElement from one top-level node is reported and the loop
    /// moves on to the next node. Any other exception escapes to ParseText or ParseStream, where it
    /// becomes fatal.
    /// </summary>
    internal IStreamReader BuildResult(IVariantArray root)
    {
        builder.CreateScope();
        // A rank-57 root is reported and all of its children are skipped, but Finish still runs.
        if (!IsEndMarker(root))
        {
            // The child count is read once before the loop.
            for (int count = root.GetLength(), index = 0; index < count; index++)
            {
                try
                {
                    DispatchNode(root.Slice(index));
                }
                catch (TextStyle2 ex)
                {
                    ReportError(ex);
                }
                catch (NamedElement ex)
                {
                    ReportError(ex);
                }
            }
        }

        builder.Finish();
        return ((ProgramBuilder)builder).GetScope();
    }
    /// <summary>
    /// Only the writer is swapped; the builder is not touched. So declarations in rank-101 children
    /// write into the QueryDispatcher, and children of any other rank are ignored.
    /// </summary>
    internal IStringList2 BuildScope(IVariantArray root)
    {
        IWriter previous = writer;
        try
        {
            QueryDispatcher dispatcher = new QueryDispatcher(resolver, config);
            writer = dispatcher;
            for (int index = 0; index < root.GetLength();)
            {
                // The post-increment inside the Slice call is the loop's only step.
                IVariantArray node = root.Slice(index++);
                if (101 == node.GetRank())
                {
                    ProcessChildren(node);
                }
            }

            return dispatcher.GetHandler();
        }
        finally
        {
            // The finally block restores the caller's writer even when a child throws.
            if (writer != previous)
            {
                writer = previous;
            }
        }
    }
    /// <summary>
    /// Ranks 0, 53 and 56 are reported as errors using the node key; ranks not listed here are
    /// skipped silently.
    /// </summary>
    internal void DispatchNode(IVariantArray node)
    {
        switch (node.GetRank())
        {
            case 0:
            {
                ReportError(node.GetKey());
                break;
            }

            case 97:
            {
                ProcessQueryChain(node);
                break;
            }

            case 67:
            {
                ProcessGroupStatement(node);
                break;
            }

            case 41:
            {
                ProcessScope(node);
                break;
            }

            case 18:
            {
                ProcessTrimmedText(node);
                break;
            }

            case 47:
            {
                ProcessIncludeDirective(node);
                break;
            }

            case 84:
            {
                ProcessSequence(node);
                break;
            }

            case 25:
            {
                ProcessAssignment(node);
                break;
            }

            case 74:
            {
                ProcessSetDirective(node);
                break;
            }

            case 10:
            {
                ProcessTextRun(node);
                break;
            }

            case 53:
            case 56:
            {
                ReportError(node.GetKey());
                break;
            }
        }
    }
    /// <summary>
    /// Conditions come from rank-68 children up to the first rank-97 child, and null parse results
    /// are dropped. Then every rank-97 child from that point on is dispatched inside one list node.
    /// For example, children [68, 68, 97, 12, 97] give up to two conditions and two dispatched
    /// rules; the rank-12 child is skipped. A CodecException2 from either phase is reported as a
    /// non-fatal error.
    /// </summary>
    internal void ProcessGroupStatement(IVariantArray node)
    {
        try
        {
            List<IIdentifiable> conditions = new List<IIdentifiable>();
            int index = 0;
            for (; index < node.GetLength(); index++)
            {
                IVariantArray child = node.Slice(index);
                if (child.GetRank() == 68)
                {
                    FormulaParser2 parser = new FormulaParser2();
                    IIdentifiable condition = parser.Parse(child);
                    if (condition != null)
                    {
                        conditions.Add(condition);
                    }
                }
                else if (child.GetRank() == 97)
                {
                    // Leaves index on the first rule, so the second loop starts there without
                    // rescanning.
                    break;
                }
            }

            builder.PushList(conditions);
            try
            {
                for (; index < node.GetLength(); index++)
                {
                    IVariantArray rule = node.Slice(index);
                    if (rule.GetRank() == 97)
                    {
                        DispatchNode(rule);
                    }
                }
            }
            finally
            {
                // Closing the list node in finally keeps PushList and ExitNode paired even when a
                // rule throws.
                builder.ExitNode();
            }
        }
        catch (CodecException2 ex)
        {
            ReportError(ex);
        }
    }
    /// <summary>
    /// The expected layout is child 0 of rank 45 for the name and child 1 of rank 101 for the body.
    /// A mismatch is reported but processing goes on. An empty node does nothing. Declarations in
    /// the body go through a ShorthandApplier that wraps the node just pushed, not straight to the
    /// builder.
    /// </summary>
    internal void ProcessAssignment(IVariantArray node)
    {
        if (node.GetLength() != 0)
        {
            IVariantArray part = node.Slice(0);
            if (part.GetRank() != 45)
            {
                // The message names the keyword of the parent node's rank, not of the unexpected
                // child.
                ReportError(string.Format(StringTable.GetString(1523000121), GrammarParser.GetKeywordNames()[node.GetRank()]));
            }

            string name = part.GetDescription();
            part = node.Slice(1);
            if (part.GetRank() != 101)
            {
                ReportError(string.Format(StringTable.GetString(1523000121), GrammarParser.GetKeywordNames()[node.GetRank()]));
            }

            try
            {
                builder.PushName(name);
                // The builder's current top node, taken right after PushName.
                IRootWriter rootWriter = (IRootWriter)((ProgramBuilder)builder).PeekNode();
                writer = new ShorthandApplier(rootWriter);
                ProcessChildren(part);
                builder.ExitNode();
            }
            finally
            {
                // The writer is set back to the builder itself, whatever the writer was before.
                if (writer != builder)
                {
                    writer = builder;
                }
            }
        }
    }
    /// <summary>
    /// The block is pushed even for an empty node, so an empty node still produces an empty block.
    /// A body of the wrong rank is reported and then processed anyway.
    /// </summary>
    internal void ProcessScope(IVariantArray node)
    {
        builder.PushBlock();
        if (node.GetLength() != 0)
        {
            IVariantArray body = node.Slice(0);
            if (body.GetRank() != 101)
            {
                ReportError(string.Format(StringTable.GetString(1523000121), GrammarParser.GetKeywordNames()[node.GetRank()]));
            }

            ProcessChildren(body);
        }

        builder.ExitNode();
    }
    /// <summary>
    /// With one child, that child gives the location and the prefix is empty. With more than one,
    /// child 0's key is the prefix and child 1 gives the location. A rank-113 child is read through
    /// ParseUrl; any other child's key is read as quoted text. Only the resulting label is kept.
    /// </summary>
    internal void ProcessSetDirective(IVariantArray node)
    {
        string prefix, location;
        if (node.GetLength() == 1)
        {
            prefix = string.Empty;
            node = node.Slice(0);
            if (node.GetRank() == 113)
            {
                location = OperandBase.ParseUrl(null, node).GetLabel();
            }
            else
            {
                location = OperandBase.CreateQuoted(null, node.GetKey()).GetLabel();
            }
        }
        else
        {
            prefix = node.Slice(0).GetKey();
            node = node.Slice(1);
            if (node.GetRank() == 113)
            {
                location = OperandBase.ParseUrl(null, node).GetLabel();
            }
            else
            {
                location = OperandBase.CreateQuoted(null, node.GetKey()).GetLabel();
            }
        }

        builder.AddNamespace2(prefix, location);
    }
    internal void ProcessTrimmedText(IVariantArray node)
    {
        // Drops the first 10 and the last 2 characters of the key; for example, a 15-character key
        // leaves 3. A key shorter than 12 characters makes Substring throw
        // ArgumentOutOfRangeException, which BuildResult's catch clauses do not handle.
        string text = node.GetKey().Substring(10, node.GetKey().Length - 12);
        builder.PushText(text);
        // Pushed and exited at once, so the text becomes a leaf.
        builder.ExitNode();
    }
    /// <summary>
    /// Children pass through an ItemEnumerator using an id filter over ranks 22, 98 and 100. A
    /// rank-0 child reports an error and returns before anything is pushed. Ranks 105 and 113 set
    /// the path, and a later one overrides an earlier one. Each rank-68 child adds its parsed
    /// condition, null included.
    /// </summary>
    internal void ProcessIncludeDirective(IVariantArray node)
    {
        string path = null;
        ItemEnumerator items;
        int rank;
        ExecutionScope2 scope;
        EncodedBytes content;
        List<IIdentifiable> conditions = new List<IIdentifiable>();
        items = new ItemEnumerator(node, ItemFilter.CreateIdFilter(new int[] { 22, 98, 100 }));
        MemoryStream stream;
        while (items.MoveNext())
        {
            rank = items.Current.GetRank();
            switch (rank)
            {
                case 0:
                {
                    ReportError(ErrorFactory.CreateError(node.GetKey()));
                    return;
                }

                case 105:
                {
                    path = OperandBase.CreateQuoted(null, items.Current.GetKey()).GetLabel();
                    break;
                }

                case 113:
                {
                    path = OperandBase.ParseUrl(null, items.Current).GetLabel();
                    break;
                }

                case 68:
                {
                    FormulaParser2 parser = new FormulaParser2();
                    conditions.Add(parser.Parse(items.Current));
                    break;
                }
            }
        }

        // Checks the scope built so far: the include is refused when any earlier packet has a kind
        // other than 2 or 3.
        scope = (ExecutionScope2)((ProgramBuilder)builder).GetScope();
        if (scope.GetSource2().Count() != 0L)
        {
            foreach (IPacket packet in scope.GetSource2())
            {
                if (3 != packet.GetKind() && 2 != packet.GetKind())
                {
                    // The error message carries the directive's start position, and the return
                    // leaves the builder with no call node for this directive.
                    ReportError(ErrorFactory.CreateError(string.Format(StringTable.GetString(1523000090), (object)node.GetStart())));
                    return;
                }
            }
        }

        // The call node is pushed even when path is null or the resource turns out to be empty. In
        // that case ExitNode closes the node with nothing attached.
        builder.PushCall(path, conditions);
        content = resolver.GetHostElement().GetResourceLoader().LoadResource(resolver, new StringEventArgs(path));
        if (content.GetData() != null && content.GetData().Length != 0)
        {
            stream = new MemoryStream(content.GetData());
            try
            {
                // A fresh compiler with the same resolver and config compiles the resource. Its
                // parse failures are handled inside its own ParseStream, so a failed include still
                // attaches a fallback scope.
                TemplateCompiler included = new TemplateCompiler(resolver, config);
                scope = (ExecutionScope2)included.ParseStream(stream);
                scope.SetLocation(path);
                builder.AttachNode(scope);
            }
            finally
            {
                // The memory stream is created and disposed here, so it is disposed in finally
                // even when attaching fails.
                stream.Dispose();
            }
        }

        builder.ExitNode();
    }
    /// <summary>
    /// Rank 90 and rank 45 children are folded left into one term through BuildTerm. Rank 101
    /// bodies are processed as declarations as they appear. Any other rank is reported using the
    /// parent's keyword name. The term is added only after the loop, and only when at least one
    /// term child existed.
    /// </summary>
    internal void ProcessSequence(IVariantArray node)
    {
        builder.PushFrame();
        int index = 0;
        ProcessorBase2 term = null;
        while (index < node.GetLength())
        {
            IVariantArray child = node.Slice(index++);
            switch (child.GetRank())
            {
                case 90:
                {
                    term = BuildTerm(child, term);
                    break;
                }

                case 45:
                {
                    term = BuildTerm(child, term);
                    break;
                }

                case 101:
                {
                    ProcessChildren(child);
                    break;
                }

                default:
                {
                    ReportError(string.Format(StringTable.GetString(1523000121), GrammarParser.GetKeywordNames()[node.GetRank()]));
                    break;
                }
            }
        }

        if (term != null)
        {
            builder.AddElements(new ITextSearcher[] { term });
        }

        builder.ExitNode();
    }
    /// <summary>
    /// A node with no children uses its own description. Otherwise the children's descriptions are
    /// joined in order with no separator; for example, "a" and "b" give "ab".
    /// </summary>
    internal void ProcessTextRun(IVariantArray node)
    {
        StringBuilder text = new StringBuilder();
        if (node.GetLength() == 0)
        {
            text.Append(node.GetDescription());
        }
        else
        {
            for (int index = 0; index < node.GetLength();)
            {
                text.Append(node.Slice(index++).GetDescription());
            }
        }

        builder.PushLabel(text.ToString());
        builder.ExitNode();
    }
    /// <summary>
    /// Child 0 gives the first term. A rank-99 child saves the current term and starts a new one.
    /// Ranks 30, 19, 5 and 89 combine the current term with the next child. A rank-101 child
    /// becomes the body and ends the loop. Ranks 0 and 56 throw before EnterFunction, so a failed
    /// chain leaves no open node. For example, [A, B(99), 30, D, body] gives the elements [A,
    /// CreateFromSourcesA(B, D)].
    /// </summary>
    internal void ProcessQueryChain(IVariantArray node)
    {
        int index;
        IVariantArray part;
        ProcessorBase2 term;
        List<ITextSearcher> terms = new List<ITextSearcher>();
        term = BuildExpression(node.Slice(0));
        index = 1;
        IVariantArray body = null;
        bool done = false;
        do
        {
            part = node.Slice(index);
            switch (part.GetRank())
            {
                case 0:
                case 56:
                {
                    throw new TextStyle2(part.GetKey());
                }

                case 99:
                {
                    terms.Add(term);
                    term = BuildExpression(part);
                    break;
                }

                case 30:
                {
                    // The combinator consumes the following child as its right operand. Together
                    // with the index++ at the bottom of the loop, this skips over that operand.
                    index++;
                    part = node.Slice(index);
                    term = mulFactory.CreateFromSourcesA(term, BuildExpression(part));
                    break;
                }

                case 19:
                {
                    index++;
                    part = node.Slice(index);
                    term = mulFactory.CreateCombined(term, BuildExpression(part));
                    break;
                }

                case 5:
                {
                    index++;
                    part = node.Slice(index);
                    term = mulFactory.CreateFromSourcesB(term, BuildExpression(part));
                    break;
                }

                case 89:
                {
                    index++;
                    part = node.Slice(index);
                    term = mulFactory.CreateFromSourcesC(term, BuildExpression(part));
                    break;
                }

                case 101:
                {
                    body = part;
                    done = true;
                    break;
                }

                default:
                {
                    break;
                }
            }

            index++;
        }
        while (!(index >= node.GetLength() || done));
        // The last term is added only here, after EnterFunction, so the element order matches the
        // order in the source.
        builder.EnterFunction();
        terms.Add(term);
        builder.AddElements(terms.ToArray());
        if (body != null)
        {
            ProcessChildren(body);
        }

        builder.ExitNode();
    }
    /// <summary>
    /// Every child must be a rank-29 declaration. A rank-0 child is reported with its key and stops
    /// the whole loop. Any other rank is reported and skipped.
    /// </summary>
    internal void ProcessChildren(IVariantArray node)
    {
        for (int count = node.GetLength(), index = 0; index < count; index++)
        {
            IVariantArray child = node.Slice(index);
            if (child.GetRank() == 0)
            {
                ReportError(string.Format(StringTable.GetString(1523000121), (object)child.GetKey()));
                return;
            }

            if (child.GetRank() != 29)
            {
                ReportError(string.Format(StringTable.GetString(1523000121), GrammarParser.GetKeywordNames()[child.GetRank()]));
            }
            else
            {
                ProcessDeclaration(child);
            }
        }
    }
    /// <summary>
    /// The layout is: an optional rank-117 child, an optional rank-39 flag child, a required
    /// rank-45 name, then a rank-116 value list. Fewer than two children is an error. The value
    /// items are folded through BuildOperand and written to the current writer. A TextStyle2 is
    /// rethrown to the caller; other CodecException2 failures are reported here, and the next
    /// declaration still runs.
    /// </summary>
    internal void ProcessDeclaration(IVariantArray node)
    {
        if (node.GetLength() <= 1)
        {
            ReportError(StringTable.GetString(1523000302));
            return;
        }

        IVariantArray part;
        INodeTree operand = null;
        int index, i;
        string name;
        bool flagged = false;
        index = 0;
        part = node.Slice(index);
        if (part.GetRank() == 117)
        {
            part = node.Slice(++index);
        }

        if (part.GetRank() == 39)
        {
            // Lower-casing with the invariant culture makes this a case-insensitive match against
            // one fixed table string. Any other keyword reports an error and abandons the
            // declaration.
            if (part.Slice(0).GetKey().ToLowerInvariant() == StringTable.GetString(1522948320))
            {
                flagged = true;
                part = node.Slice(++index);
            }
            else
            {
                ReportError(string.Format(StringTable.GetString(1523000266), part.Slice(0).GetKey()));
                return;
            }
        }

        if (part.GetRank() == 45)
        {
            // The name is the unescaped token text, not the node's raw key.
            name = ((EscapedTextToken)((WrapperNode)part).GetWrapped()).GetUnescapedText();
            part = node.Slice(++index);
        }
        else
        {
            ReportError(string.Format(StringTable.GetString(1523000121), GrammarParser.GetKeywordNames()[part.GetRank()]));
            return;
        }

        if (part.GetRank() == 116)
        {
            try
            {
                IVariantArray item;
                for (i = 0; i < part.GetLength(); i++)
                {
                    item = part.Slice(i);
                    operand = BuildOperand(item, operand);
                }

                // When the built operand has a last child, its parent is written instead. Only
                // this one step up is taken.
                if (operand != null && operand.GetLastChild() != null)
                {
                    operand = operand.GetParent();
                }

                string plainName;
                OptionKind kind;
                // When the name carries an option form, only the plain name is written; the parsed
                // kind is not used.
                if (OptionParser.TryParseOption(name, out kind, out plainName))
                {
                    name = plainName;
                }

                writer.Write(name, operand, flagged);
            }
            catch (TextStyle2)
            {
                throw;
            }
            catch (CodecException2 ex)
            {
                ReportError(ex);
            }
        }
        else
        {
            ReportError(string.Format(StringTable.GetString(1523000121), GrammarParser.GetKeywordNames()[node.GetRank()]));
            return;
        }
    }
    /// <summary>
    /// The node must wrap a region, and an escaped token gives its unescaped text. Each rank picks
    /// an OperandBase constructor that links the new operand to previous. A rank of 0 throws
    /// TextStyle2, and any other unlisted rank throws an unexpected-token error.
    /// </summary>
    internal INodeTree BuildOperand(IVariantArray node, INodeTree previous)
    {
        int rank;
        INodeTree operand;
        string text;
        IRegion wrapped = ((WrapperNode)node).GetWrapped();
        if (wrapped == null)
        {
            throw ErrorFactory.CreateUnexpectedToken(node.GetRank(), node.GetKey());
        }

        EscapedTextToken token = wrapped as EscapedTextToken;
        if (token != null)
        {
            text = token.GetUnescapedText();
        }
        else
        {
            text = wrapped.GetName();
        }

        operand = null;
        rank = node.GetRank();
        switch (rank)
        {
            case 45:
            {
                // Two tests must both hold: the raw key must be 7 characters long and the
                // unescaped text must equal the table string. An escaped spelling of the same word
                // with a different raw length stays a plain string.
                if (node.GetKey().Length == 7 && StringTable.GetString(1522944625) == text)
                {
                    operand = OperandBase.CreateFunction(previous, (short)12, StringTable.GetString(1522944625));
                }
                else
                {
                    operand = OperandBase.CreateString(previous, text);
                }

                break;
            }

            case 105:
            {
                operand = OperandBase.CreateQuoted(previous, text);
                break;
            }

            case 44:
            {
                operand = OperandBase.ParseHexColor(previous, node);
                break;
            }

            case 63:
            {
                operand = OperandBase.CreateListFunction(previous, node);
                break;
            }

            // These three ranks all go through the same number parser.
            case 31:
            case 79:
            case 87:
            {
                operand = OperandBase.ParseNumber(previous, node);
                break;
            }

            case 113:
            {
                operand = OperandBase.ParseUrl(previous, node);
                break;
            }

            case 22:
            {
                operand = OperandBase.CreateFunction(previous, (short)0, StringTable.GetString(1522929999));
                break;
            }

            case 42:
            {
                operand = BuildFunctionCall(node, previous);
                break;
            }

            case 88:
            {
                operand = OperandBase.CreateFunction(previous, (short)1, text);
                break;
            }

            case 69:
            {
                operand = OperandBase.CreateFunction(previous, (short)2, text);
                break;
            }

            case 103:
            {
                operand = OperandBase.CreateFunction(previous, (short)4, text);
                break;
            }

            default:
            {
                if (node.GetRank() == 0)
                {
                    throw new TextStyle2(node.GetKey());
                }

                throw ErrorFactory.CreateUnexpectedToken(node.GetRank(), node.GetKey());
            }
        }

        return operand;
    }
    /// <summary>
    /// Arguments come from child 0, which BuildOperandChain requires to be rank 116. The
    /// first-character switch only pre-filters; the case-insensitive full comparison decides
    /// between operators 27 and 38 and the generic binary form. The key must be at least one
    /// character long, or two when it starts with R or r, because those characters are indexed
    /// before the comparison.
    /// </summary>
    internal INodeTree BuildFunctionCall(IVariantArray node, INodeTree previous)
    {
        string name = node.GetKey();
        INodeTree arguments = null;
        if (node.GetLength() != 0)
        {
            arguments = BuildOperandChain(node.Slice(0));
        }

        char first = name[0];
        if (first == 'R' || first == 'r')
        {
            switch (name[1])
            {
                case 'G':
                case 'g':
                {
                    if (name.Equals(StringTable.GetString(1523000238), StringComparison.InvariantCultureIgnoreCase))
                    {
                        return OperandBase.CreateOperator(previous, (short)27, arguments);
                    }

                    break;
                }

                case 'E':
                case 'e':
                {
                    if (name.Equals(StringTable.GetString(1522944615), StringComparison.InvariantCultureIgnoreCase))
                    {
                        return OperandBase.CreateOperator(previous, (short)38, arguments);
                    }

                    break;
                }
            }
        }

        return OperandBase.CreateBinary(previous, name, arguments);
    }
    /// <summary>
    /// Items are folded left, and the parent of the last operand is returned, or null when the list
    /// is empty. Unlike ProcessDeclaration, it always climbs one level when there is an operand.
    /// </summary>
    internal INodeTree BuildOperandChain(IVariantArray node)
    {
        if (node.GetRank() != 116)
        {
            throw ErrorFactory.CreateUnexpectedToken(node.GetRank(), node.GetKey());
        }

        int index = 0;
        INodeTree operand = null;
        while (index < node.GetLength())
        {
            IVariantArray item = node.Slice(index++);
            operand = BuildOperand(item, operand);
        }

        if (operand != null)
        {
            return operand.GetParent();
        }

        return null;
    }
    /// <summary>
    /// Folds children from start to the end into one processor. The first child is sliced
    /// unconditionally, so start must be a valid index.
    /// </summary>
    internal ProcessorBase2 BuildExpressionFrom(IVariantArray node, int start)
    {
        ProcessorBase2 result = BuildTerm(node.Slice(start++), null);
        while (start < node.GetLength())
        {
            IVariantArray item = node.Slice(start++);
            result = BuildTerm(item, result);
        }

        return result;
    }
    /// <summary>
    /// Gives the same fold as BuildExpressionFrom(node, 0), but it first turns a rank-0 node into
    /// NamedElement. The early return for a single child gives the same result the loop would.
    /// </summary>
    internal ProcessorBase2 BuildExpression(IVariantArray node)
    {
        if (node.GetRank() == 0)
        {
            throw new NamedElement(node.GetKey());
        }

        ProcessorBase2 result = BuildTerm(node.Slice(0), null);
        if (node.GetLength() == 1)
        {
            return result;
        }

        int index = 1;
        while (index < node.GetLength())
        {
            IVariantArray item = node.Slice(index++);
            result = BuildTerm(item, result);
        }

        return result;
    }
    /// <summary>
    /// The child yields either a processor or an identity. A processor either stands alone or
    /// becomes CreateDifference(current, processor). An identity is attached through
    /// CreateWithOptions, with CreateEmpty() standing in for a missing current. Unhandled ranks
    /// return current unchanged. For example, folding [45, 20] gives CreateWithOptions(P, I).
    /// </summary>
    internal ProcessorBase2 BuildTerm(IVariantArray node, ProcessorBase2 current)
    {
        string lowered;
        IIdentity identity;
        ProcessorBase2 processor = null;
        identity = null;
        string name;
        int position;
        switch (node.GetRank())
        {
            case 45:
            {
                processor = mulFactory.CreateStringPair(null, EscapedTextToken.GetRawText(node));
                break;
            }

            // A leading rank-78 child sets the prefix: empty when it has no children, its first
            // child's raw text otherwise. Without that child the prefix stays null. A rank-8 part
            // then gives a processor built from the prefix alone.
            case 33:
            {
                IVariantArray part = node.Slice(0);
                string prefix = null;
                if (part.GetRank() == 78)
                {
                    prefix = part.GetLength() == 0 ? string.Empty : EscapedTextToken.GetRawText(part.Slice(0));
                    part = node.Slice(1);
                }

                if (part.GetRank() == 8)
                {
                    processor = mulFactory.CreateFromString(prefix);
                }
                else
                {
                    processor = mulFactory.CreateStringPair(prefix, EscapedTextToken.GetRawText(part));
                }

                break;
            }

            case 90:
            {
                int next;
                IVariantArray siblings;
                IList<string> items;
                IVariantArray item, moved;
                if (node.GetLength() == 0)
                {
                    next = node.GetCapacity() + 1;
                    siblings = node.Clone();
                    while (next < siblings.GetLength())
                    {
                        moved = siblings.Slice(next);
                        siblings.GetItem(next);
                        node.Append(moved);
                    }
                }

                // The name comes from child 0, or from child 1 when child 0 is rank 117. After the
                // increment, position points at the first child past the name.
                position = 0;
                if (node.Slice(position).GetRank() == 117)
                {
                    position++;
                }

                name = node.Slice(position).GetKey();
                string plainName;
                OptionKind kind;
                if (OptionParser.TryParseOption(name, out kind, out plainName))
                {
                    name = plainName;
                }

                position++;
                // Values outside 1 to 2 fall back to 1. For example, offset 5 and stride 3 give 2;
                // offset 4 and stride 4 give 0, then 1; offset 9 and stride 2 give 7, then 1.
                int span = node.GetOffset() - node.GetStride();
                if (span > 2 || span <= 0)
                {
                    span = 1;
                }

                switch (span)
                {
                    case 1:
                    {
                        // Matching is case-insensitive, against fixed table strings. A name with
                        // no match becomes a plain processor instead of an identity.
                        lowered = name.ToLowerInvariant();
                        if (lowered == StringTable.GetString(1522945994))
                        {
                            identity = nodeFactory.CreateHandler1();
                        }
                        else if (lowered == StringTable.GetString(1522945667))
                        {
                            identity = nodeFactory.CreateHandler2();
                        }
                        else if (lowered == StringTable.GetString(1522944266))
                        {
                            identity = nodeFactory.CreateHandler3();
                        }
                        else if (lowered == StringTable.GetString(1522945956))
                        {
                            identity = nodeFactory.CreateHandler4();
                        }
                        else if (lowered == StringTable.GetString(1522944370))
                        {
                            identity = nodeFactory.CreateHandler5();
                        }
                        else if (lowered == StringTable.GetString(1522944485))
                        {
                            identity = nodeFactory.CreateHandler6();
                        }
                        else if (lowered == StringTable.GetString(1522938118))
                        {
                            identity = nodeFactory.CreateHandler7();
                        }
                        else if (lowered == StringTable.GetString(1522939747))
                        {
                            identity = nodeFactory.CreateHandler8();
                        }
                        else if (lowered == StringTable.GetString(1522944344))
                        {
                            // These four handlers take a LinearExpression built by ParseLinear
                            // from the children after child 0.
                            identity = nodeFactory.CreateHandler9(ParseLinear(node));
                        }
                        else if (lowered == StringTable.GetString(1522944331))
                        {
                            identity = nodeFactory.CreateHandler10(ParseLinear(node));
                        }
                        else if (lowered == StringTable.GetString(1522944281))
                        {
                            identity = nodeFactory.CreateHandler11(ParseLinear(node));
                        }
                        else if (lowered == StringTable.GetString(1522944289))
                        {
                            identity = nodeFactory.CreateHandler12(ParseLinear(node));
                        }
                        else if (lowered == StringTable.GetString(1522945706))
                        {
                            // Collects the keys of children from index 1 onward, skipping rank-22
                            // children.
                            items = new List<string>();
                            int index = 1;
                            while (index < node.GetLength())
                            {
                                item = node.Slice(index++);
                                if (item.GetRank() != 22)
                                {
                                    items.Add(item.GetKey());
                                }
                            }

                            identity = nodeFactory.CreateHandler13(items);
                        }
                        else if (lowered == StringTable.GetString(1522945813))
                        {
                            // The inner expression is built from the children after the name. The
                            // handler is created before the checks so that a rejection can name
                            // it. Start 9, or start 0 with an InvertedFilter second rule, is
                            // rejected.
                            ProcessorBase2 inner = BuildExpressionFrom(node, position);
                            identity = nodeFactory.CreateHandler14(inner);
                            if (inner.GetStart() == 9)
                            {
                                throw new NamedElement(identity.GetName());
                            }

                            if (inner.GetStart() == 0 && ((CompositeRule)inner).GetSecondRule() is InvertedFilter)
                            {
                                throw new NamedElement(identity.GetName());
                            }
                        }
                        else if (lowered == StringTable.GetString(1522945988))
                        {
                            identity = nodeFactory.CreateHandler15();
                        }
                        else if (lowered == StringTable.GetString(1522940392))
                        {
                            identity = nodeFactory.CreateHandler16();
                        }
                        else if (lowered == StringTable.GetString(1522945172))
                        {
                            identity = nodeFactory.CreateHandler17();
                        }
                        else if (lowered == StringTable.GetString(1522945745))
                        {
                            identity = nodeFactory.CreateHandler19();
                        }
                        else if (lowered == StringTable.GetString(1522944113))
                        {
                            identity = nodeFactory.CreateHandler20();
                        }
                        else if (lowered == StringTable.GetString(1522945718))
                        {
                            identity = nodeFactory.CreateHandler21();
                        }
                        else if (lowered == StringTable.GetString(1522944455))
                        {
                            identity = nodeFactory.CreateHandler22();
                        }
                        else if (lowered == StringTable.GetString(1522944470))
                        {
                            identity = nodeFactory.CreateHandler23();
                        }
                        else if (lowered == StringTable.GetString(1522945564))
                        {
                            identity = nodeFactory.CreateHandler24();
                        }
                        else if (lowered == StringTable.GetString(1522944436))
                        {
                            identity = nodeFactory.CreateHandler25();
                        }
                        else if (lowered == StringTable.GetString(1522944417))
                        {
                            identity = nodeFactory.CreateHandler26();
                        }
                        else if (lowered == StringTable.GetString(1522944390))
                        {
                            identity = nodeFactory.CreateHandler27();
                        }
                        else if (lowered == StringTable.GetString(1522946021))
                        {
                            // Takes the key of the child right after the name.
                            identity = nodeFactory.CreateHandler28(node.Slice(position).GetKey());
                        }
                        else if (lowered == StringTable.GetString(1522946000))
                        {
                            identity = nodeFactory.CreateHandler18();
                        }
                        else
                        {
                            processor = mulFactory.CreateFromStringPair(null, name);
                        }

                        break;
                    }

                    case 2:
                    {
                        // With a span of 2, one table name is refused outright, and every other
                        // name becomes a plain processor.
                        lowered = name.ToLowerInvariant();
                        if (lowered == StringTable.GetString(1522945706))
                        {
                            throw new NamedElement(name);
                        }

                        processor = mulFactory.CreateFromStringPair(null, name);
                        break;
                    }
                }

                break;
            }

            case 20:
            {
                // Ranks 20 and 44 become leaf identities built from the token's value, without a
                // prefix.
                identity = nodeFactory.CreateLeaf1(null, EscapedTextToken.GetValueAfterMarker(node));
                break;
            }

            case 44:
            {
                identity = nodeFactory.CreateLeaf2(null, EscapedTextToken.GetValueAfterPrefix(node));
                break;
            }

            case 11:
            {
                identity = BuildColumnSpec(node);
                break;
            }
        }

        if (processor != null)
        {
            if (current == null)
            {
                return processor;
            }

            return mulFactory.CreateDifference(current, processor);
        }
        else if (identity != null)
        {
            if (current == null)
            {
                current = mulFactory.CreateEmpty();
            }

            return mulFactory.CreateWithOptions(current, identity);
        }

        return current;
    }
    /// <summary>
    /// An optional rank-78 prefix comes first: null when absent, empty when it has no children. It
    /// is followed by the column. The node must end right after the column, which gives a leaf with
    /// no operator, or exactly two children later, giving column, operator and value. Anything else
    /// throws TextStyle2. For example, [col, 35, value] gives CreateLeaf4, and [78, col] gives
    /// CreateLeaf3.
    /// </summary>
    internal IIdentity BuildColumnSpec(IVariantArray node)
    {
        int index;
        string prefix = null;
        index = 0;
        if (node.Slice(index).GetRank() == 78)
        {
            prefix = node.Slice(index).GetLength() == 0 ? string.Empty : node.Slice(index).Slice(0).GetKey();
            index++;
        }

        string column = node.Slice(index).GetKey();
        if (index == node.GetLength() - 1)
        {
            return nodeFactory.CreateLeaf3(prefix, column);
        }

        if (index != node.GetLength() - 3)
        {
            throw new TextStyle2(node.GetDescription());
        }

        int op;
        // The value key is read as quoted text and only its label is kept.
        string value = OperandBase.CreateQuoted(null, node.Slice(index + 2).GetKey()).GetLabel();
        // The operator is identified by the middle child's rank, not by its text.
        op = node.Slice(index + 1).GetRank();
        switch (op)
        {
            case 35:
                return nodeFactory.CreateLeaf4(prefix, column, value);
            case 49:
                return nodeFactory.CreateLeaf5(prefix, column, value);
            case 28:
                return nodeFactory.CreateLeaf6(prefix, column, value);
            case 104:
                return nodeFactory.CreateLeaf7(prefix, column, value);
            case 34:
                return nodeFactory.CreateLeaf9(prefix, column, value);
            case 24:
                return nodeFactory.CreateLeaf8(prefix, column, value);
            default:
                throw ErrorFactory.CreateUnexpectedToken(node.Slice(index + 1));
        }
    }
    /// <summary>
    /// With exactly two children, the key of child 1 is parsed. Otherwise each child from index 1
    /// is appended through its ToString() and the combined string is parsed.
    /// </summary>
    private static LinearExpression ParseLinear(IVariantArray node)
    {
        if (node.GetLength() == 2)
        {
            return LinearExpression.Parse(node.Slice(1).GetKey());
        }

        int index = 1;
        StringBuilder text = new StringBuilder();
        while (index < node.GetLength())
        {
            text.Append(node.Slice(index++));
        }

        return LinearExpression.Parse(text.ToString());
    }
    /// <summary>
    /// A rank-57 node is reported with its key and returns true, which makes BuildResult skip every
    /// child. Any other rank returns false with no side effect.
    /// </summary>
    internal bool IsEndMarker(IVariantArray node)
    {
        if (node.GetRank() == 57)
        {
            ReportFormattedError(node.GetKey());
            return true;
        }

        return false;
    }
}
