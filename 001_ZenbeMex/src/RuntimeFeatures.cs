/// <summary>
/// Runs a query against a document element and saver. Each call builds a fresh SqlBuilder runner
/// and OutputQueueWriter binder, binds the arguments using the instance's flags, configures the
/// saver with trace, validation and command text, and then runs. Execute turns the runner's result
/// into a bool through CompleteResult, while ExecuteToList returns the runner's list. ExecuteRaw
/// skips binding and takes trace, validation and text as arguments. Static members forward to
/// TypeRegistry2 and AccessorCache, and the enabled flag is static, so every instance shares it.
/// </summary>
sealed class RuntimeFeatures
{
    QueryFlags flags;
    string commandText = string.Empty;

    readonly MessageList messages = new MessageList();

    public RuntimeFeatures()
    {
    }
    /// <summary>
    /// Volatile so that a change made on one thread is seen by other threads without a lock.
    /// </summary>
    static volatile bool enabled = true;
    public bool Execute(string[] names, object[] values, IDocumentElement element, IDocumentSaver saver)
    {
        IQueryRunner runner = CreateQueryRunner();
        IRecordBinder binder = CreateRecordBinder();
        this.Prepare(names, values, runner, binder, element, saver);

        return CompleteResult(runner.Execute(binder, element, saver, IsBuffered()), saver);
    }

    public System.Collections.Generic.List<ListItemRecord> ExecuteToList(string[] names, object[] values, IDocumentElement element, IDocumentSaver saver)
    {
        IQueryRunner runner = CreateQueryRunner();
        IRecordBinder binder = CreateRecordBinder();
        this.Prepare(names, values, runner, binder, element, saver);

        return runner.ExecuteList(binder, element, saver, IsBuffered());
    }

    /// <summary>
    /// Arguments are unwrapped before binding, and the binder's settings are then set to
    /// BindMode.Default before the saver is configured.
    /// </summary>
    void Prepare(string[] names, object[] values, IQueryRunner runner, IRecordBinder binder, IDocumentElement element, IDocumentSaver saver)
    {
        binder.Bind(messages, UnwrapArguments(values), names, IsStrict(), IsBuffered());
        binder.GetSettings().GetOptions().SetMode(BindMode.Default);
        saver.Configure(IsTraced(), IsValidated(), commandText);
    }

    /// <summary>
    /// Copy on write: the caller's array is cloned at the first IObjectSource, so [1, s, 3] becomes
    /// a new [1, s.GetObject(), 3], while an array without sources is returned as the same
    /// instance. Null stays null.
    /// </summary>
    static object[] UnwrapArguments(object[] values)
    {
        if (values == null)
            return null;

        object[] result = values;
        for (int i = 0; i < values.Length; i++)
        {
            IObjectSource source = values[i] as IObjectSource;
            if (source != null)
            {
                if (result == values)
                    result = (object[])values.Clone();

                result[i] = source.GetObject();
            }
        }
        return result;
    }

    public static bool ExecuteRaw(object parameter, bool trace, bool validate, string text, IDocumentElement element, IDocumentSaver saver)
    {
        IQueryRunner runner = CreateQueryRunner();
        IRecordBinder binder = CreateRecordBinder();

        saver.Configure(trace, validate, text);
        return CompleteResult(runner.ExecuteWithParameter(binder, element, saver, parameter), saver);
    }

    /// <summary>
    /// A null result gives false without touching the progress; otherwise any progress is reset
    /// before the result reports to the saver.
    /// </summary>
    static bool CompleteResult(IWarningSource result, IDocumentSaver saver)
    {
        if (result == null)
            return false;

        if (saver.GetProgress() != null)
            saver.GetProgress().Reset();

        return result.Report(saver);
    }

    static IQueryRunner CreateQueryRunner()
    {
        return new SqlBuilder();
    }

    static IRecordBinder CreateRecordBinder()
    {
        return new OutputQueueWriter();
    }

    public static void SetKnownTypes(System.Type[] types)
    {
        TypeRegistry2.Register(types);
    }

    public static System.Type[] GetKnownTypes()
    {
        return TypeRegistry2.GetRegisteredTypes();
    }

    public static void ClearKnownTypes()
    {
        TypeRegistry2.Unlock();
    }

    public static void ResetKnownTypes()
    {
        TypeRegistry2.ClearTypes();
    }

    public static object GetCache()
    {
        return AccessorCache.SwapCache();
    }

    public static void SetCache(object cache)
    {
        AccessorCache.SwapCache(cache);
    }

    /// <summary>
    /// Every bit of flag must be set, so a combined flag matches only when all of its parts are
    /// present.
    /// </summary>
    bool HasFlag(QueryFlags flag)
    {
        return (flags & flag) == flag;
    }

    bool IsStrict()
    {
        return HasFlag(QueryFlags.Strict);
    }

    bool IsTraced()
    {
        return HasFlag(QueryFlags.Trace);
    }

    bool IsBuffered()
    {
        return HasFlag(QueryFlags.Buffered);
    }

    bool IsValidated()
    {
        return HasFlag(QueryFlags.Validate);
    }

    public QueryFlags GetFlags()
    {
        return flags;
    }

    public void SetFlags(QueryFlags value)
    {
        flags = value;
    }

    public string GetCommandText()
    {
        return commandText;
    }

    /// <summary>
    /// The value is passed to ArgumentGuard.Require before it replaces the command text.
    /// </summary>
    public void SetCommandText(string value)
    {
        ArgumentGuard.Require((object)value, StringTable2.Lookup(-2076847359));
        commandText = value;
    }

    public MessageList GetMessages()
    {
        return messages;
    }

    public static bool GetEnabled()
    {
        return enabled;
    }

    public static void SetEnabled(bool value)
    {
        enabled = value;
    }
}
