/// <summary>
/// Debug check that a session leaves no pending tokens in SharedResourceState. Each session's proxy
/// gets one list in a static dictionary guarded by a lock. When the proxy is enabled, VerifyTokens
/// drains tokens into that list and throws DebugException naming any it found, while DrainTokens
/// discards them. Calls to both methods are dropped unless DEBUG is defined.
/// </summary>
internal struct DebugTokenScope2 : System.IDisposable
{
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly ConnectionProxy proxy;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private static readonly object syncRoot = new object();
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private static readonly System.Collections.Generic.Dictionary<ConnectionProxy, System.Collections.Generic.List<ResultCode2>> tokensByProxy = new System.Collections.Generic.Dictionary<ConnectionProxy, System.Collections.Generic.List<ResultCode2>>();

  /// <summary>
  /// A null session throws, and the session must be a ConnectionProxy for the cast to succeed; a
  /// proxy that is already registered keeps its existing list.
  /// </summary>
  public DebugTokenScope2(IRawSession session)
  {
    if (session == null)
      throw new ThreadAffinityException();
    this.proxy = (ConnectionProxy) session;
    lock (DebugTokenScope2.syncRoot)
    {
      if (DebugTokenScope2.tokensByProxy.ContainsKey(this.proxy))
        return;
      DebugTokenScope2.tokensByProxy.Add(this.proxy, new System.Collections.Generic.List<ResultCode2>());
    }
  }

  [System.Diagnostics.Conditional("DEBUG")]
  internal void DrainTokens()
  {
    if (!this.proxy.IsEnabled())
      return;
    while (SharedResourceState.TakeToken() != 0)
      ;
  }

  [System.Diagnostics.Conditional("DEBUG")]
  internal void VerifyTokens()
  {
    if (!this.proxy.IsEnabled())
      return;
    lock (DebugTokenScope2.syncRoot)
    {
    // The do-while stores the terminating zero as well, so a Count of 1 means no tokens were
    // pending.
    System.Collections.Generic.List<ResultCode2> tokens = DebugTokenScope2.tokensByProxy[this.proxy];
    tokens.Clear();
    ResultCode2 token;
    do
    {
      token = SharedResourceState.TakeToken();
      tokens.Add(token);
    }
    while (token != 0);
    if (tokens.Count == 1)
      return;
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
    foreach (ResultCode2 item in tokens)
    {
      if (item == 0)
        break;
      stringBuilder.Append(item.ToString());
      stringBuilder.Append(StringTable2.Lookup(-2076844183));
    }
    // Drops the separator appended after the last token before the message is thrown.
    stringBuilder.Remove(stringBuilder.Length - 2, 2);
    throw new DebugException(stringBuilder.ToString());
    }
  }

  /// <summary>
  /// Does nothing, so the proxy's entry stays in the static dictionary after disposal.
  /// </summary>
  public void Dispose()
  {
  }
}
