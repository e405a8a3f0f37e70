/// <summary>
/// A table-driven scanner that walks a state machine over characters read from an ICounterState and
/// returns a token code. Subclasses fill the state tables. Scan either hands a state to the Handler
/// delegate, follows TransitionTable through a per-state character range, or falls back via
/// FallbackStates, until a state's AcceptValues entry is at least 1. Errors go through RaiseError,
/// which either sets a flag on Context.state or throws a NamedSpan. The static Expand helpers
/// decode run-length strings into these tables.
/// </summary>
internal abstract class TokenizerBase {
    protected short[] FallbackStates, AcceptStates;
    protected char[] RangeStarts, RangeEnds;
    protected short[] AcceptValues;
    protected short[] InitialInputs;
    protected short[][] TransitionTable;
    protected int ErrorPosition;
    public StateAction Handler;
    protected MemoParserBase Context;
    private bool trace;
    [System.Diagnostics.Conditional("DEBUG")]
    public void SetTrace(bool a) {
        trace = a;
    }
    [System.Diagnostics.Conditional("DEBUG")]
    private void WriteTrace(string a) {
        if (trace) System.Console.Error.WriteLine(a);
    }
    /// <summary>
    /// Returns the accepted value, or 0 on error. The finally block restores the position saved in
    /// m on every exit, including when RaiseError throws.
    /// </summary>
    public int Scan(ICounterState a) {
        int b, c = 0;
        char j = (char) 0;
        int k;
        int m = a.GetPosition();
        b = 0;
        try {
            while (true) {
                // A nonnegative InitialInputs entry sends the state to Handler, which returns the
                // next state; -1 counts as an error.
                k = InitialInputs[b];
                if (k >= 0) {
                    b = Handler(this, k, a);
                    if (trace) System.Console.Error.WriteLine(ResourceStrings2.GetString(-923329932) + ErrorPosition + ResourceStrings2.GetString(-923329927) + k + ResourceStrings2.GetString(-923330010) + b);
                    if (b == -1) {
                        RaiseError(b, a);
                        return 0;
                    }
                    a.Reset();
                    continue;
                }
                // An accepting state returns before any further character is read.
                if (AcceptValues[b] >= 1) {
                    return AcceptValues[b];
                }
                // If RangeStarts[b] is 'a' and RangeEnds[b] is 'z', reading 'c' looks up
                // TransitionTable[b][2].
                j = (char) a.Advance(1);
                if ((j >= RangeStarts[b]) && (j <= RangeEnds[b])) {
                    int p = TransitionTable[b][j - RangeStarts[b]];
                    if (p >= 0) {
                        b = p;
                        a.Reset();
                        continue;
                    }
                    // The character is in range but has no transition and there is no fallback, so
                    // this is an error.
                    if (FallbackStates[b] < 0) {
                        RaiseError(b, a);
                        return 0;
                    }
                } else if (FallbackStates[b] < 0) {
                    // Leaving the loop happens only here: the character is out of range and there
                    // is no fallback.
                    break;
                }
                // Moves to the fallback state and calls a.Reset() before looping, as the other
                // transitions do.
                b = FallbackStates[b];
                a.Reset();
            }
            // Scanning succeeds at the break only when the last character is
            // ParseSentinels.NoneValue and the state has an AcceptStates entry. That entry is an
            // index into AcceptValues.
            if ((j == (char) ParseSentinels.NoneValue) && (AcceptStates[b] >= 0)) {
                c = AcceptValues[AcceptStates[b]];
            } else {
                if (trace) {
                    System.Console.Error.WriteLine(ResourceStrings2.GetString(-923330005) + b.ToString() + ResourceStrings2.GetString(-923330000) + RangeStarts[b].ToString());
                    System.Console.Error.WriteLine(ResourceStrings2.GetString(-923330041) + b.ToString() + ResourceStrings2.GetString(-923330000) + RangeEnds[b].ToString());
                    System.Console.Error.WriteLine(ResourceStrings2.GetString(-923330036) + b.ToString() + ResourceStrings2.GetString(-923330000) + FallbackStates[b].ToString());
                    System.Console.Error.WriteLine(ResourceStrings2.GetString(-923330031) + b.ToString() + ResourceStrings2.GetString(-923330000) + AcceptStates[b].ToString());
                    for (int i = 0; i < TransitionTable[b].Length; i++) System.Console.Error.Write(TransitionTable[b][i].ToString() + ResourceStrings2.GetString(-923334665));
                    System.Console.Error.WriteLine();
                }
                RaiseError(b, a);
                c = 0;
            }
        } finally { a.SetPosition(m); }
        return c;
    }
    protected void RaiseError(int a, ICounterState b) {
        // When fgwp is positive, only fgwn is set and Scan returns 0. Otherwise the span goes to
        // OnError and is then thrown.
        if (Context.state.fgwp > 0) Context.state.fgwn = true;
        else {
            NamedSpan c = new NamedSpan(GetSourceName(), ErrorPosition, a, b);
            OnError(c);
            throw c;
        }
    }
    public virtual void OnError(NamedSpan a) {}
    /// <summary>
    /// Returns -1 by default, the same value Scan treats as an error from Handler.
    /// </summary>
    public virtual int OnUnmatchedInput(int a, ICounterState b) {
        return -1;
    }
    public virtual string GetSourceName() {
        return ResourceStrings2.GetString(-923329562);
    }
    public static short[] ExpandShorts(string a) {
        int b, c, g = 0;
        /* get the total size of the array */
        for (c = 0; c < a.Length; c += 2) g += (short) a[c];
        int i;
        short[] j = new short[g];
        /* initilaize the array */
        int k = 0;
        for (b = 0; b < a.Length; b += 2) {
            char m = a[b], n = a[b+1];
            for (i = 1; i <= m; i++) j[k++] = (short) n;
        }
        return j;
    }
    /// <summary>
    /// Each row is expanded on its own, so rows can differ in length.
    /// </summary>
    public static short[][] ExpandShortTable(string[] a) {
        short[][] b = new short[a.Length][];
        for (int c = 0; c < a.Length; c++) b[c] = ExpandShorts(a[c]);
        return b;
    }
    public static char[] ExpandChars(string a) {
        int b, c, g = 0;
        /* get the total size of the array */
        for (c = 0; c < a.Length; c += 2) g += (char) a[c];
        int i;
        char[] j = new char[g];
        /* initilaize the array */
        int k = 0;
        for (b = 0; b < a.Length; b += 2) {
            char m = a[b], n = a[b+1];
            for (i = 1; i <= m; i++) j[k++] = n;
        }
        return j;
    }
    /// <summary>
    /// Returns 0 whatever the arguments are.
    /// </summary>
    public static int Reserved(int a, int b) {
        return 0;
    }
    /// <summary>
    /// Receives the tokenizer, the state's InitialInputs code and the input, and returns the next
    /// state or -1.
    /// </summary>
    public delegate int StateAction(TokenizerBase p, int q, ICounterState r);
}
