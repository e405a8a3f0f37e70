/// <summary>
/// Holds the settings of the usage session.
/// </summary>
internal sealed class SessionSettings
{
    /// <summary>
    /// RecordUsage returns early while either key is null.
    /// </summary>
    private string primaryKey;
    private string secondaryKey;
    /// <summary>
    /// GetStatus reports Active only when the shared Instance holds 256 here. ResetBufferSize puts
    /// it back to 4096.
    /// </summary>
    private int bufferSize = 4096;
    private Credentials credentials = Credentials.Default;
    private string primaryLabel = StringTable.GetString(1522873297);
    private string secondaryLabel = StringTable.GetString(1522873290);

    /// <summary>
    /// Created at type initialization and not readonly. ResetInstance replaces it with a new
    /// object, which runs Initialize again.
    /// </summary>
    internal static SessionSettings Instance = new SessionSettings();

    public SessionSettings()
    {
        // Every construction, including the static Instance, runs a script on the shared engine
        // with this object as its argument.
        Initialize();
    }

    public static SessionSettings GetInstance()
    {
        return Instance;
    }

    private void Initialize()
    {
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), ">/S4p`5T_$", new object[] { this });
    }

    internal bool Evaluate(string first, string second)
    {
        // Evaluate, Validate, GetPrimaryValue and GetSecondaryValue pass this object and their
        // arguments to the engine's Invoke and cast the result. A result of another type throws
        // InvalidCastException.
        return (bool)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, first, second });
    }

    private bool Validate(ItemCollection5 items)
    {
        return (bool)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, items });
    }

    internal static SessionStatus GetStatus()
    {
        // This checks the shared Instance, not the object the call came through.
        if (Instance != null && Instance.bufferSize == 256)
        {
            return SessionStatus.Active;
        }

        return SessionStatus.Inactive;
    }

    internal static void ResetInstance()
    {
        Instance = new SessionSettings();
    }

    internal decimal GetPrimaryValue()
    {
        return (decimal)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", new object[] { this });
    }

    internal decimal GetSecondaryValue()
    {
        return (decimal)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", new object[] { this });
    }

    internal void RecordUsage()
    {
        if (primaryKey == null || secondaryKey == null)
        {
            return;
        }

        // Both values come from the MetricsTracker singleton. When both are zero, nothing is
        // saved.
        decimal amount = MetricsTracker.GetInstance().TakeAmount();
        long count = MetricsTracker.GetInstance().TakeCount();
        if (amount == decimal.Zero && count == 0L)
        {
            return;
        }

        SaveUsage(amount, count);
    }

    internal void SaveUsage(decimal amount, long count)
    {
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "'uRo+`5T_L", new object[] { this, amount, count });
    }

    internal static void ResetBufferSize()
    {
        Instance.bufferSize = 4096;
    }
}
