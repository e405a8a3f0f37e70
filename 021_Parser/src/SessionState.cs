/// <summary>
/// Holds a session id, a label and an active flag that outside code can only read, because the
/// setters are private. Instances come from the license engine: Create, GetCurrent and GetDefault
/// each call the engine's Invoke with a fixed key and cast the result. The private constructor
/// passes the new object to the engine's Execute before returning.
/// </summary>
internal sealed class SessionState
{
    private long sessionId;

    private string sessionLabel;

    private bool isActive;

    private SessionState()
    {
        Initialize();
    }

    public long GetSessionId()
    {
        return sessionId;
    }

    private void SetSessionId(long value)
    {
        sessionId = value;
    }

    public string GetSessionLabel()
    {
        return sessionLabel;
    }

    private void SetSessionLabel(string value)
    {
        sessionLabel = value;
    }

    public bool GetIsActive()
    {
        return isActive;
    }

    private void SetIsActive(bool value)
    {
        isActive = value;
    }

    public static SessionState Create(ISessionSource source)
    {
        object[] arguments = new object[1];
        arguments[0] = source;
        // The cast throws InvalidCastException if the engine returns another type; a null result
        // passes through as null.
        return (SessionState)LicenseEngineProvider.GetEngine().Invoke(LicenseEngineProvider.GetContext(), "_)F5.1GU[p", arguments);
    }

    public static SessionState GetCurrent()
    {
        return (SessionState)LicenseEngineProvider.GetEngine().Invoke(LicenseEngineProvider.GetContext(), "7lN:^1GU[r", null);
    }

    public static SessionState GetDefault()
    {
        return (SessionState)LicenseEngineProvider.GetEngine().Invoke(LicenseEngineProvider.GetContext(), "VDg@h1GU[r", null);
    }

    private void Initialize()
    {
        object[] arguments = new object[1];
        arguments[0] = this;
        LicenseEngineProvider.GetEngine().Execute(LicenseEngineProvider.GetContext(), ",r[\\<1GU[n", arguments);
    }
}
