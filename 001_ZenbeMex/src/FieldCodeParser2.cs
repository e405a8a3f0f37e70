/*
 * Turns style sheet text into a list of rule items by walking a token cursor. ParseRules reads
 * top-level tokens and sends at-rules to ParseAtRule and CreateAtRule and everything else to
 * ParseStyleRule. A stack of open scopes collects the items, and each scope is wrapped in a
 * MediaRule when it closes. Rules are first captured as raw token lists through ReadPrelude,
 * ReadComponent, ReadUntil and ReadBlock, which keep bracket nesting balanced, and only then
 * parsed into selectors, declarations and values. The instance holds the scope stack, the
 * namespace table used by selector parsing, two flags that close the import and namespace window
 * and the base directory for relative URLs. Every static entry point builds a fresh parser, so no
 * state carries over between parses.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Parses style sheet text into rules, declarations and values.
/// </summary>
internal sealed class FieldCodeParser2
{
    /// <summary>
    /// True only when the parser is built with MatchContext.Quirks. The value is handed to every
    /// declaration handler.
    /// </summary>
    private readonly bool quirksMode;
    /// <summary>
    /// Stays null unless the location yields a valid parent directory different from one looked-up
    /// value. A null directory leaves relative URLs as written.
    /// </summary>
    private readonly string baseDirectory;
    private readonly IResourceResolver resolver;
    /// <summary>
    /// The bottom entry is the root. Each nested block pushes a header and an item list, and
    /// CurrentItems refers to the innermost open list.
    /// </summary>
    private readonly NodeStack scopes = new NodeStack();
    private readonly DefinitionStore namespaces = new DefinitionStore();

    /// <summary>
    /// Both flags start true. A non-import item at the root or entering a nested scope switches
    /// both off for good. A namespace declaration also switches off imports.
    /// </summary>
    private bool namespacesAllowed = true;
    private bool importsAllowed = true;

    private FieldCodeParser2(MatchContext context, string location, IResourceResolver resolver)
    {
        if (location != null)
        {
            string directory = UriPathHelper.GetParentDirectory(location);
            if (StringHelper.IsValid(directory) && directory != StringTable2.Lookup(-2076844885))
            {
                baseDirectory = directory;
            }
        }
        quirksMode = context == MatchContext.Quirks;
        this.resolver = resolver;
    }

    /// <summary>
    /// Uses an empty location and a default resolver.
    /// </summary>
    internal static IList<ContextBoundItem> Parse(string text, MatchContext context)
    {
        FieldCodeParser2 parser = new FieldCodeParser2(context, string.Empty, new IResourceResolver());
        return parser.ParseRules(new LazyReader(text));
    }

    internal static IList<ContextBoundItem> ParseWithResolver(string text, MatchContext context,
        string location, IResourceResolver resolver)
    {
        FieldCodeParser2 parser = new FieldCodeParser2(context, location, resolver);
        return parser.ParseRules(new LazyReader(text));
    }

    /// <summary>
    /// Parses a bare declaration list with no surrounding braces. At-keywords are not skipped here,
    /// so they take the skip-to-semicolon path in ParseDeclarations.
    /// </summary>
    internal static PropertyBag5 ParseBlock(string text, MatchContext context)
    {
        FieldCodeParser2 parser = new FieldCodeParser2(context, string.Empty, null);
        return parser.ParseDeclarations(new LazyReader(text), false);
    }

    /// <summary>
    /// Accepts exactly one value. The result is null for a missing value, a lone slash or comma
    /// marker, or any significant token left after the value.
    /// </summary>
    internal static ValueKind3 ParseExpression(string text)
    {
        Cursor cursor = new LazyReader(text);
        cursor.SkipWhitespace();
        ValueKind3 value = ParseValue(cursor, string.Empty);
        if (value == null || value.Kind() == ElementKind.Slash || value.Kind() == ElementKind.Comma)
        {
            return null;
        }
        if (!cursor.NextSignificant().IsEndOfFile())
        {
            return null;
        }
        return value;
    }

    internal static ArgumentList3 ParseArguments(string text)
    {
        return ParseValues(new LazyReader(text), string.Empty);
    }

    internal static Header3 ParseHeader(string text)
    {
        return ParseMediaHeader(new LazyReader(text));
    }

    private List<ContextBoundItem> ParseRules(Cursor cursor)
    {
        while (cursor.HasNext())
        {
            Token2 token = cursor.Next();
            // HTML comment markers are ignored only at the root. Inside a scope they fall through
            // to the style rule path.
            if (scopes.IsAtRoot() &&
                (token.Kind() == TokenKind.HtmlCommentClose || token.Kind() == TokenKind.HtmlCommentOpen))
            {
                continue;
            }
            // A right brace at the root does not close anything and goes to the style rule path
            // instead.
            if (!scopes.IsAtRoot() && token.Kind() == TokenKind.RightBrace)
            {
                CloseScope();
                continue;
            }
            switch (token.Kind())
            {
                case TokenKind.Whitespace:
                    break;
                case TokenKind.AtKeyword:
                    // Only the at-keyword matched here opens a nested scope, and its prelude
                    // becomes the scope header. If the prelude ends in a semicolon or end of input
                    // instead of a brace, nothing is pushed and the consumed tokens are dropped.
                    if (StringHelper.Lowercase(((NamedWrapper)token).Name()) == StringTable2.Lookup(-2076936371))
                    {
                        List<Token2> prelude = ReadPrelude(cursor);
                        if (cursor.Next().Kind() == TokenKind.LeftBrace)
                        {
                            OpenScope(prelude);
                        }
                        break;
                    }
                    // Steps back so ParseAtRule reads the at-keyword itself.
                    cursor.Previous();
                    AddItem(ParseAtRule(cursor, scopes.IsAtRoot()));
                    break;
                default:
                    cursor.Previous();
                    AddItem(ParseStyleRule(cursor));
                    break;
            }
        }

        // Scopes still open at end of input are closed innermost first, so their contents still
        // reach the root list.
        while (!scopes.IsAtRoot())
        {
            CloseScope();
        }
        return scopes.CurrentItems();
    }

    private void OpenScope(List<Token2> prelude)
    {
        Header3 header = ParseMediaHeader(new ListCursor(prelude));
        scopes.Push(header);
        // Entering a scope closes the import and namespace window even if the scope turns out
        // empty.
        importsAllowed = false;
        namespacesAllowed = false;
    }

    private void CloseScope()
    {
        // The rule is built from the inner scope first. The scope is then popped so that AddItem
        // files the rule in the parent.
        MediaRule rule = CreateMediaRule(scopes.CurrentHeader(), scopes.CurrentItems());
        scopes.Pop();
        AddItem(rule);
    }

    /// <summary>
    /// Null results from rejected rules are dropped and leave the flags alone. Example: an import
    /// at the root keeps both flags on, but a style rule after it turns both off, so a later import
    /// gets null from CreateAtRule.
    /// </summary>
    private void AddItem(ContextBoundItem item)
    {
        if (item == null)
        {
            return;
        }
        scopes.CurrentItems().Add(item);
        if (scopes.IsAtRoot() && !(item is ImportRule))
        {
            importsAllowed = false;
            namespacesAllowed = false;
        }
    }

    /// <summary>
    /// Gathers prelude components up to the first top-level left brace, then the block up to its
    /// matching right brace. Reaching end of input first yields null and leaves the cursor before
    /// the end marker.
    /// </summary>
    private FieldInstruction2 ParseStyleRule(Cursor cursor)
    {
        List<Token2> prelude = new List<Token2>();
        bool finished = false;
        do
        {
            TokenKind kind = cursor.Next().Kind();
            if (kind == TokenKind.LeftBrace)
            {
                List<Token2> block = new List<Token2>();
                ReadBlock(cursor, block);
                return CreateStyleRule(prelude, block);
            }
            if (kind == TokenKind.EndOfFile)
            {
                cursor.Previous();
                finished = true;
                continue;
            }
            cursor.Previous();
            ReadComponent(cursor, prelude);
        }
        while (!finished);
        return null;
    }

    /// <summary>
    /// A rule ended by a semicolon or end of input gets a null block, and each creator uses that to
    /// accept or reject the rule's form.
    /// </summary>
    private ContextBoundItem ParseAtRule(Cursor cursor, bool atRoot)
    {
        string name = ((NamedWrapper)cursor.Next()).Name();
        name = StringHelper.Lowercase(name);
        List<Token2> prelude = ReadPrelude(cursor);
        Token2 token = cursor.Next();
        List<Token2> block = null;
        if (token.Kind() == TokenKind.LeftBrace)
        {
            block = new List<Token2>();
            ReadBlock(cursor, block);
        }
        return CreateAtRule(name, prelude, block, atRoot);
    }

    /// <summary>
    /// Stops at end of input, a semicolon or a left brace without consuming it, so the caller can
    /// inspect the terminator. Bracketed groups are read whole, so a semicolon inside parentheses
    /// does not end the prelude.
    /// </summary>
    private static List<Token2> ReadPrelude(Cursor cursor)
    {
        List<Token2> tokens = new List<Token2>();
        for (Token2 token = cursor.Next();
            token.Kind() != TokenKind.EndOfFile && token.Kind() != TokenKind.Semicolon && token.Kind() != TokenKind.LeftBrace;
            token = cursor.Next())
        {
            cursor.Previous();
            ReadComponent(cursor, tokens);
        }
        cursor.Previous();
        return tokens;
    }

    /// <summary>
    /// Consumes one at-rule through its semicolon, its block or end of input, discarding the
    /// tokens.
    /// </summary>
    private static void SkipAtRule(Cursor cursor)
    {
        bool done = false;
        while (!done)
        {
            TokenKind kind = cursor.Next().Kind();
            switch (kind)
            {
                case TokenKind.Semicolon:
                case TokenKind.EndOfFile:
                    done = true;
                    break;
                case TokenKind.LeftBrace:
                    ReadBlock(cursor, null);
                    done = true;
                    break;
                default:
                    cursor.Previous();
                    ReadComponent(cursor, null);
                    break;
            }
        }
    }

    /// <summary>
    /// Semicolons are skipped, and an identifier starts a declaration. Any other token begins junk
    /// that is skipped up to and including the next top-level semicolon. When skipAtRules is set,
    /// nested at-rules are consumed whole, block included.
    /// </summary>
    private PropertyBag5 ParseDeclarations(Cursor cursor, bool skipAtRules)
    {
        RuleSink sink = new RuleSink();
        while (true)
        {
            Token2 token = cursor.NextSignificant();
            if (token.IsEndOfFile())
            {
                break;
            }
            if (skipAtRules && token.Kind() == TokenKind.AtKeyword)
            {
                SkipAtRule(cursor);
                continue;
            }
            switch (token.Kind())
            {
                case TokenKind.Semicolon:
                    continue;
                case TokenKind.Ident:
                    PropertyBag5 declaration = ParseDeclaration(cursor, ((NamedWrapper)token).Name());
                    if (declaration != null)
                    {
                        sink.AddRange(declaration);
                    }
                    continue;
                default:
                    cursor.Previous();
                    while (true)
                    {
                        Token2 next = cursor.Next();
                        if (next.Kind() == TokenKind.Semicolon || next.IsEndOfFile())
                        {
                            break;
                        }
                        cursor.Previous();
                        ReadComponent(cursor, null);
                    }
                    continue;
            }
        }
        return sink.ToPropertyBag();
    }

    private PropertyBag5 ParseDeclaration(Cursor cursor, string name)
    {
        // Without a colon after the name the declaration is dropped. The offending token is pushed
        // back unless it is a semicolon or end of input, so ParseDeclarations examines it next.
        Token2 token = cursor.NextSignificant();
        if (token.Kind() != TokenKind.Colon)
        {
            if (token.Kind() != TokenKind.Semicolon && !token.IsEndOfFile())
            {
                cursor.Previous();
            }
            return null;
        }
        List<Token2> values = new List<Token2>();
        ReadUntil(cursor, TokenKind.Semicolon, values);
        // Consumes the terminating semicolon that ReadUntil left in place.
        cursor.Next();
        bool important = ExtractImportant(values);
        return CreateDeclaration(name, values, important);
    }

    /// <summary>
    /// Scans backwards. The last non-whitespace token must be an identifier matching a looked-up
    /// word, and the nearest non-whitespace token before it must be a '!' delimiter. On success
    /// everything from '!' to the end is removed. Example: [red, ws, !, ws, word] returns true and
    /// leaves [red, ws].
    /// </summary>
    private static bool ExtractImportant(List<Token2> tokens)
    {
        int index = tokens.Count - 1;
        for (; index >= 0; index--)
        {
            Token2 token = tokens[index];
            if (token.Kind() == TokenKind.Ident &&
                StringHelper.Lowercase(((NamedWrapper)token).Name()) == StringTable2.Lookup(-2076432320))
            {
                break;
            }
            if (!token.IsWhitespace())
            {
                return false;
            }
        }
        // Starts one step before the matched identifier.
        for (index--; index >= 0; index--)
        {
            Token2 token = tokens[index];
            if (token.IsDelimiter('!'))
            {
                tokens.RemoveRange(index, tokens.Count - index);
                return true;
            }
            if (!token.IsWhitespace())
            {
                return false;
            }
        }
        return false;
    }

    private ContextBoundItem CreateAtRule(string name, List<Token2> prelude, List<Token2> block, bool atRoot)
    {
        // The lowercased name is compared against looked-up strings in turn. Unknown names yield
        // null, and the rule is discarded.
        if (name == StringTable2.Lookup(-2076432272))
        {
            return importsAllowed ? CreateImportRule(prelude, block, baseDirectory) : null;
        }
        if (name == StringTable2.Lookup(-2076432285))
        {
            // Namespace declarations change state but never produce an item, so they do not close
            // the namespace window themselves.
            if (namespacesAllowed && atRoot)
            {
                RegisterNamespace(prelude, block);
            }
            return null;
        }
        if (name == StringTable2.Lookup(-2076800281))
        {
            return CreatePageRule(prelude, block);
        }
        if (name == StringTable2.Lookup(-2076717496))
        {
            return CreateFontFaceRule(block);
        }
        if (name == StringTable2.Lookup(-2076872756))
        {
            return CreateScopedRule(prelude, block);
        }
        return null;
    }

    /// <summary>
    /// Accepts only an optional identifier prefix, then a string or URL, then nothing else, with no
    /// block. An empty prefix targets the default entry.
    /// </summary>
    private void RegisterNamespace(List<Token2> prelude, List<Token2> block)
    {
        if (block != null)
        {
            return;
        }
        Cursor cursor = new ListCursor(prelude);
        Token2 token = cursor.NextSignificant();
        string prefix = string.Empty;
        if (token.Kind() == TokenKind.Ident)
        {
            prefix = ((NamedWrapper)token).Name();
            token = cursor.NextSignificant();
        }
        if (token.Kind() != TokenKind.String && token.Kind() != TokenKind.Url)
        {
            return;
        }
        string uri = ((NamedWrapper)token).Name();
        token = cursor.NextSignificant();
        if (!token.IsEndOfFile())
        {
            return;
        }
        FieldContext6 existing = StringHelper.IsValid(prefix) ? namespaces.Get(prefix) : namespaces.GetDefault();
        string alias;
        // Redeclaring a resolved prefix rebinds it through the resolver using the existing key;
        // otherwise a new registration is made. With no resolver, the alias is the earlier alias
        // or the prefix itself.
        if (existing != null && existing.IsResolved())
        {
            alias = resolver != null ? resolver.Rebind(existing.Key(), uri) : existing.Alias();
        }
        else
        {
            alias = resolver != null ? resolver.Register(uri, prefix) : prefix;
        }
        namespaces.Set(prefix, new FieldContext6(alias, uri));
        importsAllowed = false;
    }

    /// <summary>
    /// Rejected when a block follows or when the first significant token is not a string or URL.
    /// The tokens after the address form the media header.
    /// </summary>
    private static ImportRule CreateImportRule(List<Token2> prelude, List<Token2> block, string directory)
    {
        if (block != null)
        {
            return null;
        }
        Cursor cursor = new ListCursor(prelude);
        Token2 token = cursor.NextSignificant();
        if (token.Kind() != TokenKind.String && token.Kind() != TokenKind.Url)
        {
            return null;
        }
        string url = ResolveUrl(directory, ((NamedWrapper)token).Name());
        Header3 media = ParseMediaHeader(cursor);
        return new ImportRule(url, media);
    }

    private TableItem CreatePageRule(List<Token2> prelude, List<Token2> block)
    {
        if (block == null)
        {
            return null;
        }
        PageSelector selector = ParsePageSelector(new ListCursor(prelude));
        if (selector == null)
        {
            return null;
        }
        // At-rules inside a page block are skipped whole rather than treated as junk.
        PropertyBag5 declarations = ParseDeclarations(new ListCursor(block), true);
        return new TableItem(selector, declarations);
    }

    private FontSource2 CreateFontFaceRule(List<Token2> block)
    {
        if (block == null)
        {
            return null;
        }
        return new FontSource2(ParseDeclarations(new ListCursor(block), false));
    }

    /// <summary>
    /// The prelude must be an identifier, optionally a colon with an optional identifier, then an
    /// optional identifier, then end. Example: 'a:b c' gives 'a', 'b', 'c'. 'a c' gives 'a', '',
    /// 'c'. 'a b c' returns null.
    /// </summary>
    private ScopedRuleSet CreateScopedRule(List<Token2> prelude, List<Token2> block)
    {
        if (block == null)
        {
            return null;
        }
        Cursor cursor = new ListCursor(prelude);
        Token2 token = cursor.NextSignificant();
        if (token.Kind() != TokenKind.Ident)
        {
            return null;
        }
        string first = ((NamedWrapper)token).Name();
        string second = string.Empty;
        token = cursor.NextSignificant();
        if (token.Kind() == TokenKind.Colon)
        {
            token = cursor.NextSignificant();
            second = token.Kind() == TokenKind.Ident ? ((NamedWrapper)token).Name() : string.Empty;
            token = cursor.NextSignificant();
        }
        string third = token.Kind() == TokenKind.Ident ? ((NamedWrapper)token).Name() : string.Empty;
        token = cursor.NextSignificant();
        if (token.Kind() != TokenKind.EndOfFile)
        {
            return null;
        }
        ScopedRule rule = new ScopedRule(first, second, third);
        PropertyBag5 declarations = ParseDeclarations(new ListCursor(block), false);
        return new ScopedRuleSet(rule, declarations);
    }

    /// <summary>
    /// Empty input yields a selector holding a null array. Otherwise parts are separated by commas.
    /// An empty or invalid part, or two parts without a comma between them, makes the whole result
    /// null. Parts that reduce to an empty string pass but are not stored.
    /// </summary>
    private static PageSelector ParsePageSelector(Cursor cursor)
    {
        Token2 token = cursor.NextSignificant();
        if (token.IsEndOfFile())
        {
            return new PageSelector(null);
        }
        cursor.Previous();
        List<string> selectors = new List<string>();
        string current = null;
        while (true)
        {
            token = cursor.NextSignificant();
            switch (token.Kind())
            {
                case TokenKind.Comma:
                case TokenKind.EndOfFile:
                    if (current == null)
                    {
                        return null;
                    }
                    if (current != string.Empty)
                    {
                        selectors.Add(current);
                    }
                    current = null;
                    if (!token.IsEndOfFile())
                    {
                        continue;
                    }
                    return new PageSelector(selectors.ToArray());
                case TokenKind.Ident:
                case TokenKind.Colon:
                    if (current != null)
                    {
                        return null;
                    }
                    cursor.Previous();
                    current = ParsePageSelectorPart(cursor);
                    continue;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Reads an optional identifier and any number of colon-identifier pairs without skipping
    /// whitespace. One looked-up identifier, or any pseudo part, reduces the name to an empty
    /// string. A pseudo name outside the four accepted values returns null. The token that ended
    /// the part is pushed back.
    /// </summary>
    private static string ParsePageSelectorPart(Cursor cursor)
    {
        Token2 token = cursor.Next();
        string name = null;
        if (token.Kind() == TokenKind.Ident)
        {
            name = ((NamedWrapper)token).Name();
            if (StringHelper.Lowercase(name) == StringTable2.Lookup(-2076768867))
            {
                name = string.Empty;
            }
            token = cursor.Next();
        }
        while (token.Kind() == TokenKind.Colon)
        {
            name = string.Empty;
            token = cursor.Next();
            if (token.Kind() != TokenKind.Ident)
            {
                return null;
            }
            string pseudo = StringHelper.Lowercase(((NamedWrapper)token).Name());
            if (!(pseudo == StringTable2.Lookup(-2076922638) ||
                pseudo == StringTable2.Lookup(-2076939395) ||
                pseudo == StringTable2.Lookup(-2076799633) ||
                pseudo == StringTable2.Lookup(-2077048782)))
            {
                return null;
            }
            token = cursor.Next();
        }
        cursor.Previous();
        return name;
    }

    /// <summary>
    /// Empty input yields a header built with true. Otherwise the result is true when any
    /// comma-separated query is a single identifier equal to either of two looked-up keywords. A
    /// query with more than one component sets the keyword to empty, so it cannot match.
    /// </summary>
    private static Header3 ParseMediaHeader(Cursor cursor)
    {
        Token2 token = cursor.NextSignificant();
        if (token.IsEndOfFile())
        {
            return new Header3(true);
        }
        cursor.Previous();
        List<Token2> tokens = new List<Token2>();
        string keyword = null;
        bool matches = false;
        while (true)
        {
            token = cursor.NextSignificant();
            if (token.IsEndOfFile() || token.Kind() == TokenKind.Comma)
            {
                if (keyword == StringTable2.Lookup(-2076936327) || keyword == StringTable2.Lookup(-2076802060))
                {
                    matches = true;
                }
                if (token.IsEndOfFile())
                {
                    return new Header3(matches);
                }
                keyword = null;
            }
            else
            {
                cursor.Previous();
                tokens.Clear();
                ReadComponent(cursor, tokens);
                if (keyword == null && tokens.Count == 1 && tokens[0].Kind() == TokenKind.Ident)
                {
                    keyword = StringHelper.Lowercase(((NamedWrapper)token).Name());
                }
                else
                {
                    keyword = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Reads one token and, if it opens a group, everything up to and including the matching
    /// closer. A null list discards the tokens.
    /// </summary>
    private static void ReadComponent(Cursor cursor, List<Token2> tokens)
    {
        Token2 token = cursor.Next();
        if (tokens != null)
        {
            tokens.Add(token);
        }
        TokenKind closing = GetClosingKind(token.Kind());
        if (closing != TokenKind.EndOfFile)
        {
            ReadUntil(cursor, closing, tokens);
            if (cursor.HasNext())
            {
                Token2 last = cursor.Next();
                if (tokens != null)
                {
                    tokens.Add(last);
                }
            }
        }
    }

    /// <summary>
    /// Keeps a stack of closers for groups opened inside the run. The terminator only counts when
    /// that stack is empty, and it is left unconsumed. Example: with a semicolon terminator,
    /// 'f(a;b);' keeps the inner semicolon and stops before the last one. End of input ends the run
    /// without error.
    /// </summary>
    private static void ReadUntil(Cursor cursor, TokenKind terminator, List<Token2> tokens)
    {
        CountedStack pending = null;
        while (true)
        {
            Token2 token = cursor.Next();
            if (token.IsEndOfFile())
            {
                break;
            }
            if (pending != null && !pending.IsEmpty())
            {
                // A closer that does not match the top of the stack is kept as an ordinary token
                // without popping.
                if (token.Kind() == pending.Peek())
                {
                    pending.Pop();
                }
            }
            else if (token.Kind() == terminator)
            {
                cursor.Previous();
                return;
            }
            if (tokens != null)
            {
                tokens.Add(token);
            }
            TokenKind closing = GetClosingKind(token.Kind());
            if (closing != TokenKind.EndOfFile)
            {
                if (pending == null)
                {
                    pending = new CountedStack();
                }
                pending.Push(closing);
            }
        }
    }

    /// <summary>
    /// EndOfFile doubles as the answer for tokens that open nothing. Functions close with a right
    /// parenthesis.
    /// </summary>
    private static TokenKind GetClosingKind(TokenKind kind)
    {
        switch (kind)
        {
            case TokenKind.LeftBrace:
                return TokenKind.RightBrace;
            case TokenKind.LeftBracket:
                return TokenKind.RightBracket;
            case TokenKind.Function:
            case TokenKind.LeftParen:
                return TokenKind.RightParen;
            default:
                return TokenKind.EndOfFile;
        }
    }

    private static void ReadBlock(Cursor cursor, List<Token2> tokens)
    {
        ReadUntil(cursor, TokenKind.RightBrace, tokens);
        cursor.Next();
    }

    /// <summary>
    /// Counts first so the array has the exact size, then copies in order. Example: style, import
    /// and page items give an array of two, because the import is left out.
    /// </summary>
    private static MediaRule CreateMediaRule(Header3 header, List<ContextBoundItem> items)
    {
        int excluded = 0;
        foreach (ContextBoundItem item in items)
        {
            if (!IsAllowedInMedia(item.GetContext()))
            {
                excluded++;
            }
        }
        ContextBoundItem[] allowed = new ContextBoundItem[items.Count - excluded];
        int index = 0;
        foreach (ContextBoundItem item in items)
        {
            if (IsAllowedInMedia(item.GetContext()))
            {
                allowed[index] = item;
                index++;
            }
        }
        return new MediaRule(header, allowed);
    }

    private static bool IsAllowedInMedia(RuleScope scope)
    {
        switch (scope)
        {
            case RuleScope.Style:
            case RuleScope.Page:
                return true;
        }
        return scope == RuleScope.FontFace;
    }

    /// <summary>
    /// A rule whose selector list comes back empty, which includes any invalid selector, is
    /// dropped.
    /// </summary>
    private FieldInstruction2 CreateStyleRule(List<Token2> prelude, List<Token2> block)
    {
        ChildNode[] selectors = ParseSelectors(prelude);
        if (selectors.Length == 0)
        {
            return null;
        }
        PropertyBag5 declarations = ParseDeclarations(new ListCursor(block), false);
        return new FieldInstruction2(selectors, declarations);
    }

    /// <summary>
    /// Splits on top-level commas, skipping leading whitespace and dropping one trailing whitespace
    /// token per group. The loop runs one past the end to flush the last group. Any selector that
    /// fails to parse discards the whole list.
    /// </summary>
    private ChildNode[] ParseSelectors(List<Token2> tokens)
    {
        List<ChildNode> selectors = new List<ChildNode>();
        List<Token2> current = new List<Token2>();
        for (int i = 0; i <= tokens.Count; i++)
        {
            if (i >= tokens.Count || tokens[i].Kind() == TokenKind.Comma)
            {
                if (current.Count > 0 && current[current.Count - 1].IsWhitespace())
                {
                    current.RemoveAt(current.Count - 1);
                }
                ChildNode selector = SelectorParser.Parse(current, namespaces);
                if (selector != null)
                {
                    selectors.Add(selector);
                }
                else
                {
                    return new ChildNode[0];
                }
                current.Clear();
            }
            else if (current.Count > 0 || !tokens[i].IsWhitespace())
            {
                current.Add(tokens[i]);
            }
        }
        return selectors.ToArray();
    }

    private PropertyBag5 CreateDeclaration(string name, List<Token2> tokens, bool important)
    {
        DocumentVisitor7 handler = ParserRegistry.Find(StringHelper.Lowercase(name));
        ArgumentList3 values = ParseValues(new ListCursor(tokens), baseDirectory);
        // An empty value list, which includes a list with any unparseable value, drops the
        // declaration.
        if (values.Count() == 0)
        {
            return null;
        }
        return handler.ProcessNodes(values, important, quirksMode);
    }

    /// <summary>
    /// A value that fails to parse returns an empty list rather than a partial one.
    /// </summary>
    private static ArgumentList3 ParseValues(Cursor cursor, string directory)
    {
        List<ValueKind3> values = new List<ValueKind3>();
        cursor.SkipWhitespace();
        while (cursor.HasNext())
        {
            ValueKind3 value = ParseValue(cursor, directory);
            if (value == null)
            {
                return new ArgumentList3();
            }
            values.Add(value);
            cursor.SkipWhitespace();
        }
        return new ArgumentList3(values.ToArray());
    }

    /// <summary>
    /// Slash and comma become shared marker values. A dimension with one looked-up unit becomes a
    /// double literal, other units go through ParseUnit, and an unknown unit returns null. A
    /// function reads arguments recursively until its right parenthesis, and end of input or a bad
    /// argument returns null for the whole value.
    /// </summary>
    private static ValueKind3 ParseValue(Cursor cursor, string directory)
    {
        Token2 token = cursor.Next();
        if (token.IsDelimiter('/'))
        {
            return ValueKind3.Slash;
        }
        switch (token.Kind())
        {
            case TokenKind.String:
                return new TextRun3(((NamedWrapper)token).Name());
            case TokenKind.Comma:
                return ValueKind3.Comma;
            case TokenKind.Number:
                return new NumericValue(((LayoutMetrics7)token).Weight());
            case TokenKind.Percentage:
                return new AbsoluteUnit(((LayoutMetrics7)token).Weight());
            case TokenKind.Dimension:
                UnitToken dimension = (UnitToken)token;
                if (StringHelper.Lowercase(dimension.Unit()) == StringTable2.Lookup(-2076907113))
                {
                    return new DoubleLiteral(dimension.Weight());
                }
                LengthUnit unit = ParseUnit(dimension.Unit());
                if (unit == LengthUnit.None)
                {
                    return null;
                }
                return new CssNumber(dimension.Weight(), unit);
            case TokenKind.Function:
                string functionName = StringHelper.Lowercase(((NamedWrapper)token).Name());
                List<ValueKind3> arguments = new List<ValueKind3>();
                while (true)
                {
                    Token2 next = cursor.NextSignificant();
                    if (next.IsEndOfFile())
                    {
                        return null;
                    }
                    if (next.Kind() == TokenKind.RightParen)
                    {
                        return new FieldContext2(functionName, new ArgumentList3(arguments.ToArray()));
                    }
                    cursor.Previous();
                    ValueKind3 argument = ParseValue(cursor, directory);
                    if (argument == null)
                    {
                        return null;
                    }
                    arguments.Add(argument);
                }
            case TokenKind.Ident:
                return new StringArgument(((NamedWrapper)token).Name());
            case TokenKind.Hash:
                return new RgbColor2(((NamedWrapper)token).Name());
            case TokenKind.Url:
                return new QuotedText(ResolveUrl(directory, ((NamedWrapper)token).Name()));
            default:
                return null;
        }
    }

    private static string ResolveUrl(string directory, string url)
    {
        // A non-null directory, even an empty one, is used to resolve any URL that does not look
        // like a URI.
        if (directory != null && !UriPathHelper.IsUriLike(url))
        {
            url = UriPathHelper.ResolvePath(directory, url);
        }
        return url;
    }

    /// <summary>
    /// Unrecognized units return LengthUnit.None, which makes ParseValue return null.
    /// </summary>
    private static LengthUnit ParseUnit(string text)
    {
        string unit = StringHelper.Lowercase(text);
        if (unit == StringTable2.Lookup(-2076903662))
            return LengthUnit.Inch;
        if (unit == StringTable2.Lookup(-2076903653))
            return LengthUnit.Centimeter;
        if (unit == StringTable2.Lookup(-2076956484))
            return LengthUnit.Millimeter;
        if (unit == StringTable2.Lookup(-2076874063))
            return LengthUnit.Point;
        if (unit == StringTable2.Lookup(-2077014843))
            return LengthUnit.Pica;
        if (unit == StringTable2.Lookup(-2076939424))
            return LengthUnit.Pixel;
        if (unit == StringTable2.Lookup(-2076406570))
            return LengthUnit.Em;
        if (unit == StringTable2.Lookup(-2076430145))
            return LengthUnit.Ex;
        if (unit == StringTable2.Lookup(-2076430154))
            return LengthUnit.Rem;
        return LengthUnit.None;
    }
}
