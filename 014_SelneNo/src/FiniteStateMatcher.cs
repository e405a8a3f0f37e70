/*
 * Runs a table-driven state machine over characters from an IIndexProvider and returns the accept
 * value of the state it reaches, or 0 on failure. Subclasses fill the per-state arrays, which
 * DecodeShortRuns and DecodeCharRuns can expand from run-length strings. Match walks these arrays
 * from state 0, handing any state that has a link to the SearchAction delegate. Failures go
 * through RaiseFailure, which either flags a pushback on the parser context or calls OnError and
 * throws a LabeledSpan. Match always passes the value from reader.GetNext back to RewindToMark
 * before it leaves.
 */
using System;

internal abstract class FiniteStateMatcher
{
    /// <summary>
    /// Per-state fallback: the state tried next when the character is outside the state's range or
    /// its transition is negative.
    /// </summary>
    protected short[] left;
    /// <summary>
    /// Per-state index into acceptValues, used only when the loop stops on a character equal to
    /// LayoutConstants.Unset.
    /// </summary>
    protected short[] right;
    /// <summary>
    /// Inclusive character range per state; transitions[i] is indexed by c − rangeMin[i].
    /// </summary>
    protected char[] rangeMin;
    protected char[] rangeEnd;
    protected short[] acceptValues;
    /// <summary>
    /// A non-negative entry makes Match call SearchAction with that value instead of reading a
    /// character.
    /// </summary>
    protected short[] stateLinks;
    protected short[][] transitions;
    protected int machineId;

    public StateAction SearchAction;
    protected ParserBase parser;

    private bool debug;
    protected FiniteStateMatcher()
    {
    }

    /// <summary>
    /// The Conditional attribute removes calls to this method in builds without DEBUG, which leaves
    /// debug false there, so the logging branches in Match never run.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public void SetDebug(bool a)
    {
        this.debug = a;
    }

    [System.Diagnostics.Conditional("DEBUG")]
    private void DebugLog(string a)
    {
        if (this.debug)
        {
            Console.Error.WriteLine(a);
        }
    }

    public int Match(IIndexProvider reader)
    {
        int i, val;
        char c;
        int v, res;

        int ptr = reader.GetNext();
        i = 0;
        try
        {
            for (; ; )
            {
                // Each state is checked in this order: delegated link first, then acceptance, then
                // one character step.
                val = stateLinks[i];
                if (val >= 0)
                {
                    // The delegate returns the next state, or −1 for failure.
                    i = SearchAction(this, val, reader);
                    if (debug)
                    {
                        Console.Error.WriteLine(StringTable.GetString(1522929799) + machineId + StringTable.GetString(1522929800) + val + StringTable.GetString(1522930517) + i);
                    }
                    if (i == -1)
                    {
                        RaiseFailure(i, reader);
                        return 0;
                    }
                    reader.Reset();
                    continue;
                }

                // An accept value of 1 or more ends the match; the finally block still rewinds the
                // reader.
                if (acceptValues[i] >= 1)
                {
                    return acceptValues[i];
                }

                c = (char)reader.GetIndex(1);

                if (c >= rangeMin[i] && c <= rangeEnd[i])
                {
                    // Example: with rangeMin 'a' and c 'c', this reads transitions[i][2].
                    v = transitions[i][c - rangeMin[i]];
                    if (v < 0)
                    {
                        if (left[i] >= 0)
                        {
                            i = left[i];
                            reader.Reset();
                            continue;
                        }
                        RaiseFailure(i, reader);
                        return 0;
                    }
                    else
                    {
                        i = v;
                        reader.Reset();
                    }
                }
                else
                {
                    if (left[i] >= 0)
                    {
                        i = left[i];
                        reader.Reset();
                        continue;
                    }
                    break;
                }
            }
            // Reached only after the break, when c was out of range and there was no fallback
            // state.
            if (c == (ushort)LayoutConstants.Unset && right[i] >= 0)
            {
                return acceptValues[(int)right[i]];
            }

            if (debug)
            {
                Console.Error.WriteLine(StringTable.GetString(1522930526) + i + StringTable.GetString(1522930499) + rangeMin[i]);
                Console.Error.WriteLine(StringTable.GetString(1522930506) + i + StringTable.GetString(1522930499) + rangeEnd[i]);
                Console.Error.WriteLine(StringTable.GetString(1522930495) + i + StringTable.GetString(1522930499) + left[i]);
                Console.Error.WriteLine(StringTable.GetString(1522930464) + i + StringTable.GetString(1522930499) + right[i]);
                for (int j = 0; j < transitions[i].Length; j++)
                    Console.Error.Write(transitions[i][j] + StringTable.GetString(1522931482));
                Console.Error.WriteLine();
            }
            // RaiseFailure returns instead of throwing while the parser context has processes
            // pending, and in that case Match reports 0.
            RaiseFailure(i, reader);
            res = 0;
        }
        finally
        {
            reader.RewindToMark(ptr);
        }
        return res;
    }

    protected void RaiseFailure(int cur, IIndexProvider reader)
    {
        // While NumProcess is positive, the failure is recorded as a pushback and no exception is
        // thrown.
        if (parser.Context.NumProcess > 0)
        {
            parser.Context.IsPushback = true;
            return;
        }

        LabeledSpan gee = new LabeledSpan(GetTypeName(), machineId, cur, reader);
        // OnError runs before the throw, so subclasses can observe the span even though the
        // exception always propagates.
        OnError(gee);
        throw gee;
    }

    public virtual void OnError(LabeledSpan e)
    {

    }

    public virtual int OnUnmatched(int a, IIndexProvider b)
    {
        return -1;
    }

    public virtual string GetTypeName()
    {
        return StringTable.GetString(1522930453);
    }

    /// <summary>
    /// Converts a run length encoded packed shortlist into a normal array.
    /// </summary>
    public static short[] DecodeShortRuns(string a)
    {
        // The string holds (count, value) character pairs; the first pass sizes the array from the
        // counts and the second expands each pair. For example, pairs 3,5 and 2,7 give
        // [5,5,5,7,7]. A value char above 0x7FFF becomes negative, so U+FFFF yields −1, and an
        // odd-length string throws when a[i + 1] is read.
        int i, c = 0, j;
        for (i = 0; i < a.Length; i += 2)
        {
            c += (int)a[i];
        }
        short[] res = new short[c];
        int orin = 0;
        char ch;
        for (i = 0; i < a.Length; i += 2)
        {
            char cr = a[i];
            ch = a[i + 1];
            for (j = 1; j <= cr; j++)
            {
                res[orin++] = (short)ch;
            }
        }
        return res;
    }

    /// <summary>
    /// Converts a array of strings packed into short packed format into a normal array of arrays.
    /// </summary>
    public static short[][] DecodeShortRunsArray(string[] a)
    {
        short[][] res = new short[a.Length][];
        for (int i = 0; i < a.Length; i++)
        {
            res[i] = DecodeShortRuns(a[i]);
        }
        return res;
    }

    /// <summary>
    /// Same function but for chars instead of shorts.
    /// </summary>
    public static char[] DecodeCharRuns(string a)
    {
        // Does the same pair expansion but keeps the values as chars.
        int i, c = 0, j;
        for (i = 0; i < a.Length; i += 2)
        {
            c += (int)a[i];
        }
        char[] res = new char[c];
        int orin = 0;
        char ch;
        for (i = 0; i < a.Length; i += 2)
        {
            char cr = a[i];
            ch = a[i + 1];
            for (j = 1; j <= cr; j++)
            {
                res[orin++] = ch;
            }
        }
        return res;
    }

    public static int Unused(int b1, int b0)
    {
        return 0;
    }

    #region Delegates

    /// <summary>
    /// Receives the matcher, the stateLinks value and the reader, and returns the next state index
    /// or −1.
    /// </summary>
    public delegate int StateAction(FiniteStateMatcher searchTable, int value, IIndexProvider reader);

    #endregion
}
