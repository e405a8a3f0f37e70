/*
 * Registers a session's proxy in a static table shared by all instances, guarded by one lock. In
 * DEBUG builds it reads values from CodeTestSuite.apvc up to the ejgs terminator. VerifyTokens
 * throws when any value precedes that terminator, and Dispose does nothing.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Monitors the usage of a specific resource in debug builds, permitting only one caller at a time.
/// </summary>
internal struct ScopedRecorder : IDisposable
{
    static readonly object syncRoot = new object();
    static readonly Dictionary<ConnectionProxy, List<nte>> tokensByProxy = new Dictionary<ConnectionProxy, List<nte>>();

    readonly ConnectionProxy proxy;

    public ScopedRecorder(IRawSession session)
    {
        // A null session throws ThreadAffinityException. A session that is not a ConnectionProxy
        // fails the cast.
        if (session == null)
            throw new ThreadAffinityException();

        proxy = (ConnectionProxy) session;
        lock (syncRoot)
        {
            // This check stops a second instance for the same proxy from adding a duplicate key,
            // which Dictionary.Add rejects.
            if (!tokensByProxy.ContainsKey(proxy))
                tokensByProxy.Add(proxy, new List<nte>());
        }
    }

    /// <summary>
    /// Calls to this method are dropped unless DEBUG is defined.
    /// </summary>
    [Conditional("DEBUG")]
    internal void DrainTokens()
    {
        if (proxy.IsEnabled())
            while (CodeTestSuite.apvc() != nte.ejgs)
                continue;
    }

    [Conditional("DEBUG")]
    internal void VerifyTokens()
    {
        if (proxy.IsEnabled())
        {
            lock (syncRoot)
            {
            List<nte> tokens = tokensByProxy[proxy];
            tokens.Clear();

            nte token;
            do
            {
                token = CodeTestSuite.apvc();
                tokens.Add(token);
            }
            while (token != nte.ejgs);

            // Usage of the resource is permitted only for one caller.
            if (tokens.Count != 1)
            {
                // The list always ends with ejgs, so a count of 1 means nothing came before it.
                // Otherwise the earlier values are joined with the looked-up separator, and the
                // last two characters are trimmed before the exception is thrown.
                StringBuilder buf = new StringBuilder();
                foreach (nte current in tokens)
                {
                    if (current == nte.ejgs)
                        break;

                    buf.Append(current.ToString());
                    buf.Append(StringTable2.Lookup(-2076844183));
                }

                buf.Remove(buf.Length - 2, 2);
                throw new DebugException(buf.ToString());
            }
            }
        }
    }

    public void Dispose()
    {
    }
}
