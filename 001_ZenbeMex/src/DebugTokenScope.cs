using System;
using System.Collections.Generic;

/// <summary>
/// Checks the tokens pending for a clock in debug builds.
/// </summary>
internal struct DebugTokenScope : IDisposable
{
    /// <summary>
    /// Initializes a new instance of <see cref="DebugTokenScope"/>.
    /// </summary>
    public DebugTokenScope(IRenderContext context)
    {
        // The context must be a Clock, and any other type fails the cast.
        if (context == null)
            throw new ThreadIdException();
        mClock = (Clock)context;
        // All scopes of one clock share a list through a static dictionary. The lock guards the
        // adding of a clock from several threads.
        lock (mTokensLock)
        {
            if (!mTokens.ContainsKey(mClock))
                mTokens.Add(mClock, new List<Token>());
        }
    }

    /// <summary>
    /// Reads all pending tokens.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    internal void DrainTokens()
    {
        // Calls compile only with DEBUG defined; in other builds the call and its arguments are
        // dropped. Nothing is read when the clock has no state.
        if (mClock.HasState())
        {
            while (GraphicsInterop.NextToken() != Token.End)
            {
            }
        }
    }

    /// <summary>
    /// Reads all pending tokens and throws an exception if any token precedes the end token.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    internal void VerifyTokens()
    {
        if (mClock.HasState())
        {
            List<Token> tokens;
            lock (mTokensLock)
            {
                tokens = mTokens[mClock];
            }
            tokens.Clear();
            Token token;
            do
            {
                token = GraphicsInterop.NextToken();
                tokens.Add(token);
            }
            while (token != Token.End);

            // A single collected token means only the end token was pending. Otherwise the message
            // lists the tokens before it, and the final Remove drops the last separator, which
            // must be two characters long.
            if (tokens.Count != 1)
            {
                System.Text.StringBuilder message = new System.Text.StringBuilder();
                foreach (Token item in tokens)
                {
                    if (item == Token.End)
                        break;
                    message.Append(item.ToString());
                    message.Append(StringTable.Get(1247083913));
                }
                message.Remove(message.Length - 2, 2);
                throw new ParserException(message.ToString());
            }
        }
    }

    /// <summary>
    /// Implements IDisposable. Does nothing.
    /// </summary>
    public void Dispose()
    {
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly Clock mClock;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private static readonly object mTokensLock = new object();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private static readonly Dictionary<Clock, List<Token>> mTokens = new Dictionary<Clock, List<Token>>();
}
