/*
 * Routes each lexeme string to the handler registered for it, always passing the parser given at
 * construction. When no handler matches, it uses an optional default handler, or throws a
 * ParseException naming the source if there is none. Handlers, the default and a finish handler
 * are set through chainable methods that return this dispatcher, and Finish runs the finish
 * handler if one is set.
 */
using System;
using System.Collections.Generic;

internal sealed class LexemeDispatcher
{
    private readonly string sourceName;
    private readonly QueryParser2 parser;
    /// <summary>
    /// Indexed by character code, so IsDelimiter needs an array long enough to cover every
    /// character it is asked about.
    /// </summary>
    private readonly bool[] delimiters;
    private readonly Dictionary<string, Action<QueryParser2, string>> handlers;
    private Action<QueryParser2, string> defaultHandler;
    private Action<QueryParser2> finishHandler;

    public LexemeDispatcher(string sourceName, QueryParser2 parser, bool[] delimiters)
    {
        this.sourceName = sourceName;
        this.parser = parser;
        this.delimiters = delimiters;
        this.handlers = new Dictionary<string, Action<QueryParser2, string>>();
    }

    /// <summary>
    /// Copies the handler map so that handlers added here leave the source dispatcher unchanged.
    /// The delimiter array is shared by reference, so changes to its entries show in both.
    /// </summary>
    public LexemeDispatcher(string sourceName, QueryParser2 parser, LexemeDispatcher source)
    {
        this.sourceName = sourceName;
        this.parser = parser;
        this.delimiters = source.delimiters;
        this.handlers = new Dictionary<string, Action<QueryParser2, string>>((IDictionary<string, Action<QueryParser2, string>>)source.handlers);
        this.defaultHandler = source.defaultHandler;
        this.finishHandler = source.finishHandler;
    }

    public string GetSourceName()
    {
        return this.sourceName;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if a lexeme is already registered, including a
    /// repeat within the same array.
    /// </summary>
    public LexemeDispatcher AddHandlers(string[] lexemes, Action<QueryParser2, string> handler)
    {
        for (int index = 0; index < lexemes.Length; ++index)
            this.handlers.Add(lexemes[index], handler);
        return this;
    }

    public LexemeDispatcher AddHandlers(string lexeme, Action<QueryParser2, string> handler, string[] otherLexemes)
    {
        this.handlers.Add(lexeme, handler);
        for (int index = 0; index < otherLexemes.Length; ++index)
            this.handlers.Add(otherLexemes[index], handler);
        return this;
    }

    /// <summary>
    /// Indexer assignment overwrites existing entries, so a repeated lexeme keeps the last handler
    /// given.
    /// </summary>
    public LexemeDispatcher SetHandlers(string[] lexemes, Action<QueryParser2, string> handler)
    {
        for (int index = 0; index < lexemes.Length; ++index)
            this.handlers[lexemes[index]] = handler;
        return this;
    }

    public LexemeDispatcher SetHandlers(string lexeme, Action<QueryParser2, string> handler, string[] otherLexemes)
    {
        this.handlers[lexeme] = handler;
        for (int index = 0; index < otherLexemes.Length; ++index)
            this.handlers[otherLexemes[index]] = handler;
        return this;
    }

    /// <summary>
    /// Refuses to overwrite; use ReplaceDefaultHandler to change a handler that is already set,
    /// which in turn requires one to exist.
    /// </summary>
    public LexemeDispatcher SetDefaultHandler(Action<QueryParser2, string> handler)
    {
        if (this.defaultHandler != null)
            throw new InvalidOperationException("Default handler is already set.");
        this.defaultHandler = handler;
        return this;
    }

    public LexemeDispatcher ReplaceDefaultHandler(Action<QueryParser2, string> handler)
    {
        if (this.defaultHandler == null)
            throw new InvalidOperationException("Default handler is not set.");
        this.defaultHandler = handler;
        return this;
    }

    public LexemeDispatcher SetFinishHandler(Action<QueryParser2> handler)
    {
        if (this.finishHandler != null)
            throw new InvalidOperationException("Finish handler is already set.");
        this.finishHandler = handler;
        return this;
    }

    public LexemeDispatcher ReplaceFinishHandler(Action<QueryParser2> handler)
    {
        if (this.finishHandler == null)
            throw new InvalidOperationException("Finish handler is not set.");
        this.finishHandler = handler;
        return this;
    }

    public bool IsDelimiter(char character)
    {
        return this.delimiters[(int)character];
    }

    public bool HasHandler(string lexeme)
    {
        return this.handlers.ContainsKey(lexeme);
    }

    /// <summary>
    /// A registered handler takes precedence over the default. With source name "query" and an
    /// unknown ")" and no default, the message is "query: unexpected lexeme: )".
    /// </summary>
    public void Dispatch(string lexeme)
    {
        if (this.handlers.ContainsKey(lexeme))
            this.handlers[lexeme](this.parser, lexeme);
        else if (this.defaultHandler == null)
            throw new ParseException(this.sourceName + ": unexpected lexeme: " + lexeme);
        else
            this.defaultHandler(this.parser, lexeme);
    }

    /// <summary>
    /// Does nothing when no finish handler was set.
    /// </summary>
    public void Finish()
    {
        if (this.finishHandler == null)
            return;
        this.finishHandler(this.parser);
    }

    public override string ToString()
    {
        return this.sourceName;
    }
}
