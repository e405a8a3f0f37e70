using System;
using System.Collections;
using System.Diagnostics;

internal abstract class MemoParserBase
{
    protected internal ReaderState state;

    public abstract ICounterState GetInput();

    public abstract string GetSourceName();

    public MemoParserBase()
    {
        state = new ReaderState();
    }

    public MemoParserBase(ReaderState state)
    {
        if (state == null)
        {
            state = new ReaderState();
        }
        this.state = state;
    }

    public static readonly string IgnoredFrameName = ResourceStrings2.GetString(-923334681);

    public virtual void OnStepBegin(int step)
    {
    }

    public virtual void OnStepEnd(int step, bool success)
    {
    }

    public int GetSuppressDepth()
    {
        return state.length;
    }

    public virtual void ResetState()
    {
        if (state != null)
        {
            state.bufferIndex = -1;
            state.isEndOfStream = false;
            state.lastIndex = -1;
            state.isClosed = false;
            state.position = 0;
            state.length = 0;
            for (int i = 0; state.dictionaries != null && i < state.dictionaries.Length; i++)
            {
                state.dictionaries[i] = null;
            }
        }
    }

    public virtual object ParseWithRecovery(ICounterState input, int expected, BitSet2 follow)
    {
        object result = GetEmptyResult(input);
        if (input.Advance(1) == expected)
        {
            input.Reset();
            state.isEndOfStream = false;
            state.isClosed = false;
            return result;
        }
        if (state.length > 0)
        {
            state.isClosed = true;
            return result;
        }
        ThrowFailure(input, expected, follow);
        result = RecoverFromMismatch(input, expected, follow);
        return result;
    }

    public virtual void Recover(ICounterState input)
    {
        state.isEndOfStream = false;
        state.isClosed = false;
        input.Reset();
    }

    public static bool MatchesNext(ICounterState input, int expected)
    {
        return input.Advance(2) == expected;
    }

    public bool CanMatch(ICounterState input, BitSet2 follow)
    {
        if (follow == null)
        {
            return false;
        }
        if (follow.Get(1))
        {
            BitSet2 extended = GetExtendedSet();
            follow = follow.Union(extended);
            if (state.bufferIndex >= 0)
            {
                follow.Remove(1);
            }
        }
        if (!follow.Get(input.Advance(1)) && !follow.Get(1))
        {
            return false;
        }
        return true;
    }

    public virtual void ReportError(ReferenceResolutionException exception)
    {
        if (!state.isEndOfStream)
        {
            state.position++;
            state.isEndOfStream = true;
            LogError(GetRuleNames(), exception);
        }
    }

    public virtual void LogError(string[] names, ReferenceResolutionException exception)
    {
        string message = FormatPosition(exception);
        string text = DescribeError(exception, names);
        WriteMessage(message + ResourceStrings2.GetString(-923334665) + text);
    }

    public virtual string DescribeError(ReferenceResolutionException exception, string[] names)
    {
        string text = exception.Message;
        if (exception is ShapeTarget2)
        {
            ShapeTarget2 mismatch = (ShapeTarget2)exception;
            string text2;
            if (mismatch.GetIndex() == ParseSentinels.NoneValue)
            {
                text2 = ResourceStrings2.GetString(-923334657);
            }
            else
            {
                text2 = names[mismatch.GetIndex()];
            }
            text = ResourceStrings2.GetString(-923334715) + FormatToken(mismatch.GetResult()) + ResourceStrings2.GetString(-923334691) + text2;
        }
        else if (exception is ObjectTag)
        {
            ObjectTag missing = (ObjectTag)exception;
            string text3;
            if (missing.GetIndex() == ParseSentinels.NoneValue)
            {
                text3 = ResourceStrings2.GetString(-923334657);
            }
            else
            {
                text3 = names[missing.GetIndex()];
            }
            text = ResourceStrings2.GetString(-923334741) + text3 + ResourceStrings2.GetString(-923334724) + FormatToken(exception.GetEntry());
        }
        else if (exception is IndexedItem)
        {
            IndexedItem indexed = (IndexedItem)exception;
            string text4;
            if (indexed.GetIndex() == ParseSentinels.NoneValue)
            {
                text4 = ResourceStrings2.GetString(-923334657);
            }
            else
            {
                text4 = names[indexed.GetIndex()];
            }
            text = ResourceStrings2.GetString(-923334783) + FormatToken(exception.GetEntry()) + ResourceStrings2.GetString(-923334691) + text4;
        }
        else if (exception is NoAlternativeException)
        {
            NoAlternativeException noAlternative = (NoAlternativeException)exception;
            string text5;
            if (noAlternative.expectedCode == ParseSentinels.NoneValue)
            {
                text5 = ResourceStrings2.GetString(-923334657);
            }
            else
            {
                text5 = names[noAlternative.expectedCode];
            }
            text = ResourceStrings2.GetString(-923334759) + (noAlternative.GetKey()?.ToString() ?? string.Empty) + ResourceStrings2.GetString(-923334691) + text5;
        }
        else if (exception is NamedSpan)
        {
            text = ResourceStrings2.GetString(-923334788) + FormatToken(exception.GetEntry());
        }
        else if (exception is IndexedWrapper)
        {
            text = ResourceStrings2.GetString(-923334874) + FormatToken(exception.GetEntry());
        }
        else if (exception is TargetDescriptor)
        {
            TargetDescriptor target = (TargetDescriptor)exception;
            text = ResourceStrings2.GetString(-923334783) + FormatToken(exception.GetEntry()) + ResourceStrings2.GetString(-923334886) + target.context;
        }
        else if (exception is DiagnosticInfo)
        {
            DiagnosticInfo diagnostic = (DiagnosticInfo)exception;
            text = ResourceStrings2.GetString(-923334783) + FormatToken(exception.GetEntry()) + ResourceStrings2.GetString(-923334886) + diagnostic.context;
        }
        else if (exception is LabeledPair)
        {
            LabeledPair pair = (LabeledPair)exception;
            text = ResourceStrings2.GetString(-923330316) + pair.expected + ResourceStrings2.GetString(-923330312) + pair.actual + ResourceStrings2.GetString(-923330339);
        }
        return text;
    }

    public int GetErrorCount()
    {
        return state.position;
    }

    public virtual string FormatPosition(ReferenceResolutionException exception)
    {
        string text = ResourceStrings2.GetString(-923330396) + exception.GetStartIndex() + ResourceStrings2.GetString(-923330392) + exception.GetEndIndex();
        return text;
    }

    public virtual string FormatToken(IIdentityProperties token)
    {
        string text = token.GetName();
        if (text == null)
        {
            if (token.GetId() == ParseSentinels.NoneValue)
            {
                text = ResourceStrings2.GetString(-923330384);
            }
            else
            {
                text = ResourceStrings2.GetString(-923330428) + token.GetId() + ResourceStrings2.GetString(-923330420);
            }
        }
        text = text.Replace(ResourceStrings2.GetString(-923330412), ResourceStrings2.GetString(-923330404));
        text = text.Replace(ResourceStrings2.GetString(-923330462), ResourceStrings2.GetString(-923330454));
        text = text.Replace(ResourceStrings2.GetString(-923330448), ResourceStrings2.GetString(-923330440));
        return ResourceStrings2.GetString(-923333390) + text + ResourceStrings2.GetString(-923333390);
    }

    public virtual void WriteMessage(string message)
    {
    }

    public virtual void RecoverFromError(ICounterState input, ReferenceResolutionException exception)
    {
        if (state.lastIndex == input.GetLength())
        {
            input.Reset();
        }
        state.lastIndex = input.GetLength();
        BitSet2 currentSet = GetCurrentSet();
        OnParseStart();
        SkipUntilSet(input, currentSet);
        OnParseEnd();
    }

    public virtual void OnParseStart()
    {
    }

    public virtual void OnParseEnd()
    {
    }

    protected virtual object RecoverFromMismatch(ICounterState input, int expected, BitSet2 follow)
    {
        ReferenceResolutionException exception = null;
        if (MatchesNext(input, expected))
        {
            exception = new ShapeTarget2(expected, input);
            OnParseStart();
            input.Reset();
            OnParseEnd();
            ReportError(exception);
            object result = GetEmptyResult(input);
            input.Reset();
            return result;
        }
        if (CanMatch(input, follow))
        {
            object obj = CreateResult(input, exception, expected, follow);
            exception = new ObjectTag(expected, input, obj);
            ReportError(exception);
            return obj;
        }
        exception = new IndexedItem(expected, input);
        throw exception;
    }

    public virtual object ParseOrThrow(ICounterState input, ReferenceResolutionException exception, BitSet2 follow)
    {
        if (!CanMatch(input, follow))
        {
            throw exception;
        }
        ReportError(exception);
        return CreateResult(input, exception, 0, follow);
    }

    public virtual void SkipUntilValue(ICounterState input, int value)
    {
        for (int num = input.Advance(1); num != ParseSentinels.NoneValue && num != value; num = input.Advance(1))
        {
            input.Reset();
        }
    }

    public virtual void SkipUntilSet(ICounterState input, BitSet2 set)
    {
        for (int num = input.Advance(1); num != ParseSentinels.NoneValue && !set.Get(num); num = input.Advance(1))
        {
            input.Reset();
        }
    }

    public virtual IList GetCallerMethods()
    {
        string fullName = GetType().FullName;
        return GetCallerMethods(new Exception(), fullName);
    }

    public static IList GetCallerMethods(Exception exception, string typeName)
    {
        IList list = new ArrayList();
        StackTrace stackTrace = exception.StackTrace == null ? new StackTrace() : new StackTrace(exception);
        for (int num = stackTrace.FrameCount - 1; num >= 0; num--)
        {
            StackFrame frame = stackTrace.GetFrame(num);
            if (!frame.GetMethod().DeclaringType.FullName.StartsWith(ResourceStrings2.GetString(-923330482)) && !frame.GetMethod().Name.Equals(IgnoredFrameName) && frame.GetMethod().DeclaringType.FullName.Equals(typeName))
            {
                list.Add(frame.GetMethod().Name);
            }
        }
        return list;
    }

    public virtual string GetSourceName2()
    {
        return null;
    }

    public virtual IList GetTokenTexts(IList tokens)
    {
        if (tokens == null)
        {
            return null;
        }
        IList list = new ArrayList(tokens.Count);
        for (int i = 0; i < tokens.Count; i++)
        {
            list.Add(((IIdentityProperties)tokens[i]).GetName());
        }
        return list;
    }

    public virtual int GetMemo(int ruleIndex, int index)
    {
        if (state.dictionaries[ruleIndex] == null)
        {
            state.dictionaries[ruleIndex] = new Hashtable();
        }
        object obj = state.dictionaries[ruleIndex][index];
        if (obj == null)
        {
            return -1;
        }
        return (int)obj;
    }

    public virtual bool IsAlreadyParsed(ICounterState input, int ruleIndex)
    {
        int num = GetMemo(ruleIndex, input.GetLength());
        if (num == -1)
        {
            return false;
        }
        if (num == -2)
        {
            state.isClosed = true;
        }
        else
        {
            input.Rewind(num + 1);
        }
        return true;
    }

    public virtual void StoreMemo(ICounterState input, int ruleIndex, int index)
    {
        int value = (state.isClosed ? (-2) : (input.GetLength() - 1));
        if (state.dictionaries[ruleIndex] != null)
        {
            state.dictionaries[ruleIndex][index] = value;
        }
    }

    public int GetMemoEntryCount()
    {
        int num = 0;
        for (int i = 0; state.dictionaries != null && i < state.dictionaries.Length; i++)
        {
            IDictionary dictionary = state.dictionaries[i];
            if (dictionary != null)
            {
                num += dictionary.Count;
            }
        }
        return num;
    }

    public virtual void OnNamedValueSet(string name, int index, object value)
    {
    }

    public virtual void OnNamedValueChanged(string name, int index, object value)
    {
    }

    public virtual string[] GetRuleNames()
    {
        return null;
    }

    protected internal virtual void ThrowFailure(ICounterState input, int expected, BitSet2 follow)
    {
        if (MatchesNext(input, expected))
        {
            throw new ShapeTarget2(expected, input);
        }
        if (!CanMatch(input, follow))
        {
            throw new IndexedItem(expected, input);
        }
        throw new ObjectTag(expected, input, null);
    }

    protected internal virtual BitSet2 GetCurrentSet()
    {
        return BuildSet(false);
    }

    protected internal virtual BitSet2 GetExtendedSet()
    {
        return BuildSet(true);
    }

    protected internal virtual BitSet2 BuildSet(bool extended)
    {
        BitSet2 set = new BitSet2();
        int bufferIndex = state.bufferIndex;
        for (int num = bufferIndex; num >= 0; num--)
        {
            BitSet2 set2 = state.buffer[num];
            set.UnionWith(set2);
            if (extended)
            {
                if (!set2.Get(1))
                {
                    break;
                }
                if (num > 0)
                {
                    set.Remove(1);
                }
            }
        }
        return set;
    }

    protected virtual object GetEmptyResult(ICounterState input)
    {
        return null;
    }

    protected virtual object CreateResult(ICounterState input, ReferenceResolutionException exception, int expected, BitSet2 follow)
    {
        return null;
    }

    protected void PushSet(BitSet2 set)
    {
        if (state.bufferIndex + 1 >= state.buffer.Length)
        {
            BitSet2[] array = new BitSet2[state.buffer.Length * 2];
            Array.Copy(state.buffer, 0, array, 0, state.buffer.Length);
            state.buffer = array;
        }
        state.buffer[++state.bufferIndex] = set;
    }
}
