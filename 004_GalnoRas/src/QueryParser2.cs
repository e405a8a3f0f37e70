/*
 * Turns a query string into a tree of QueryNode objects by feeding it character by character into
 * lexemes and dispatching each lexeme to the LexemeDispatcher on top of a state stack. The
 * dispatchers, taken from QueryGrammar, call back into the parser's public methods to push and pop
 * states, open and close nodes and set their type, term and field name. A second stack holds the
 * nodes under construction, and CheckStates keeps both stacks in step after each dispatch. Parse
 * resets all of this state when it ends, so one instance can parse several queries in turn.
 */
using GalnoRas.Search.QueryParser;
using System;
using System.Collections.Generic;

internal sealed class QueryParser2 : ISourceDocument, IDisposable
{
    private int _partsCount;
    private QueryGrammar _language;
    private QueryNodeConverterFactory _converterFactory;
    /// <summary>
    /// Holds the characters of the lexeme being read; _partsCount is its length and is reset to
    /// zero after each dispatch.
    /// </summary>
    private char[] _parts = new char[800];
    /// <summary>
    /// The previous character, so that a delimiter also ends a lexeme on the character after it.
    /// </summary>
    private char _lastChar = ' ';
    private Stack<LexemeDispatcher> _states = new Stack<LexemeDispatcher>(10);
    /// <summary>
    /// Nodes under construction; the top node receives whatever the current state sets or appends.
    /// </summary>
    private Stack<QueryNode> _groupTypeBuilders = new Stack<QueryNode>(10);

    public QueryParser2()
    {
        this._language = new QueryGrammar(this);
        this._converterFactory = new QueryNodeConverterFactory();
    }

    public void Dispose()
    {
        this._parts = null;
        this._states = null;
        this._groupTypeBuilders = null;
        this._language = null;
        this._converterFactory = null;
    }

    public QueryGrammar GetBuilder()
    {
        return this._language;
    }

    public QueryNodeConverterFactory GetSymbols()
    {
        return this._converterFactory;
    }

    /// <summary>
    /// Primary query parsing method.
    /// </summary>
    public IComparisonTarget Parse(string query)
    {
        // Temporary root whose first child becomes the parsed query.
        QueryNode rootBuilder = new QueryNode();
        rootBuilder.SetQueryType(QueryType.Root);
        string errorMsg;
        try
        {
            // The pushes alternate node, state, node, state, so both stacks hold two entries and
            // CheckStates passes before the first character.
            this._groupTypeBuilders.Push(rootBuilder);
            this.PushState(this.GetBuilder().RootReading());
            this.PushQuery();
            this.PushState(this.GetBuilder().QueryExpectation());
            for (int i = 0; i < query.Length; i++)
            {
                char currentChar = query[i];
                if (this._partsCount > 0)
                {
                    LexemeDispatcher state = this._states.Peek();
                    // A lexeme boundary is possible when either the current or the previous
                    // character is a delimiter for the current state.
                    if (state.IsDelimiter(currentChar) || state.IsDelimiter(this._lastChar))
                    {
                        string part = new string(this._parts, 0, this._partsCount);
                        string extendedPart = string.Concat(part, currentChar.ToString());
                        // If the state also has a handler for the part plus this character, the
                        // character joins the part instead of ending it, so longer lexemes win.
                        if (!state.HasHandler(extendedPart))
                        {
                            state.Dispatch(part);
                            this._partsCount = 0;
                            this.CheckStates();
                        }
                    }
                }
                this._parts[this._partsCount] = currentChar;
                this._partsCount++;
                this._lastChar = currentChar;
            }
            // The remaining characters form the last lexeme; a query with no characters throws.
            if (this._partsCount > 0)
            {
                string part = new string(this._parts, 0, this._partsCount);
                this._states.Peek().Dispatch(part);
                this._partsCount = 0;
                this.CheckStates();
            }
            else
            {
                throw new ParseException("Query is empty.");
            }
            // Each Finish must pop at least one state; otherwise the loop would never end, so an
            // unchanged count throws.
            int oldStatesCount = -1;
            while (true)
            {
                int statesCount = this._states.Count;
                if (statesCount <= 1)
                {
                    break;
                }
                if (oldStatesCount == statesCount)
                {
                    throw new InvalidOperationException("State was not removed on the finish.");
                }
                this._states.Peek().Finish();
                oldStatesCount = statesCount;
            }
            this.CheckStates();

            errorMsg = null;
        }
        catch (Exception exception)
        {
            errorMsg = exception.ToString();
        }
        finally
        {
            // Reset in finally so a failed parse leaves the parser ready for the next query.
            this._partsCount = 0;
            this._lastChar = ' ';
            this._states.Clear();
            this._groupTypeBuilders.Clear();
        }
        if (errorMsg == null)
        {
            // Takes the root's first child as the result, then removes the root's last child.
            QueryNode result = rootBuilder.GetFirstChild();
            rootBuilder.RemoveLastChild();
            return result;
        }
        return new TextSource(errorMsg);
    }

    public void PushQuery()
    {
        QueryNode builder = new QueryNode();
        this.PushQueryNode(builder);
    }

    public void PushQueryNode(QueryNode builder)
    {
        // The new node becomes a child of the current node and then the current node itself.
        this._groupTypeBuilders.Peek().AddChild(builder);
        this._groupTypeBuilders.Push(builder);
    }

    public QueryNode PopQuery()
    {
        return this._groupTypeBuilders.Pop();
    }

    public void AddType(QueryType queryType)
    {
        this._groupTypeBuilders.Peek().SetQueryType(queryType);
    }

    public void SetTypeIfEmpty(QueryType queryType)
    {
        QueryNode builder = this._groupTypeBuilders.Peek();
        // Only a node whose type is still default(QueryType) gets the given type.
        if (builder.GetQueryType() == default(QueryType))
        {
            builder.SetQueryType(queryType);
        }
    }

    public void AddLiteral(string term)
    {
        this._groupTypeBuilders.Peek().SetTerm(term);
    }

    public void SetText(string fieldName)
    {
        this._groupTypeBuilders.Peek().SetFieldName(fieldName);
    }

    public string GetText()
    {
        return this._groupTypeBuilders.Peek().GetTerm();
    }

    public string GetSecondaryText()
    {
        return this._groupTypeBuilders.Peek().GetFieldName();
    }

    public QueryNode PeekQueryNode()
    {
        return this._groupTypeBuilders.Peek().GetFirstChild();
    }

    public QueryNode GetOperandNode()
    {
        return this._groupTypeBuilders.Peek().GetSecondChild();
    }

    public void AppendText(string text)
    {
        QueryNode builder = this._groupTypeBuilders.Peek();
        // A null term is replaced rather than concatenated, so the first piece of text starts the
        // term.
        if (builder.GetTerm() == null)
        {
            builder.SetTerm(text);
            return;
        }
        builder.SetTerm(builder.GetTerm() + text);
    }

    public void AppendSecondaryText(string text)
    {
        QueryNode builder = this._groupTypeBuilders.Peek();
        if (builder.GetFieldName() == null)
        {
            builder.SetFieldName(text);
            return;
        }
        builder.SetFieldName(builder.GetFieldName() + text);
    }

    public void PushState(LexemeDispatcher state)
    {
        this._states.Push(state);
    }

    public void PopState()
    {
        this._states.Pop();
    }

    public void ReplaceState(LexemeDispatcher state)
    {
        this._states.Pop();
        this._states.Push(state);
    }

    public LexemeDispatcher PeekState()
    {
        return this._states.Peek();
    }

    public QueryNode PeekQuery()
    {
        return this._groupTypeBuilders.Peek();
    }

    public void ThrowSyntaxError(string message)
    {
        throw new ParseException(message);
    }

    public void CloseGroup()
    {
        // Pops nodes and states in pairs until the state that opened the parenthesis is on top;
        // reaching the last state means there was no opening parenthesis.
        while (true)
        {
            if (this._states.Count <= 1)
            {
                this.ThrowSyntaxError("There is no pair for the closing parenthesis.");
            }
            if (this.PeekState() != this.GetBuilder().ParenthesizedQueryArgument())
            {
                this.PopQuery();
                this.PopState();
            }
            else
            {
                break;
            }
        }
        // The parenthesized group now counts as a read query, so its opening state is replaced
        // rather than popped.
        this.ReplaceState(this.GetBuilder().NonRegexQueryWasRead());
    }

    public void ProcessText(string text)
    {
        this.AppendText(text);
    }

    private void CheckStates()
    {
        // Node and state stacks must match in size, except for one extra state while an escape
        // sequence is being read.
        if (this._groupTypeBuilders.Count == this._states.Count)
        {
            return;
        }
        if (this._groupTypeBuilders.Count + 1 == this._states.Count
            && this._states.Peek() == this.GetBuilder().EscapeSequenceReading())
        {
            return;
        }
        throw new ParseException("Wrong state count.");
    }
}
