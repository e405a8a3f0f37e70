/// <summary>
/// Routes every operation through the object returned by LicenseEngineProvider.csj(), passing csh()
/// and a fixed string identifier. Calls with no result use exy, and calls with a result use bkg,
/// whose return value is cast to the declared type. Instance operations put this first in the
/// argument array so the engine can read or change this object. The static constructor makes one
/// exy call when the type first loads. The instance constructor then runs InitializeCounter and
/// Initialize in that order. InitializeCounter boxes the counter into the argument array and copies
/// arguments[0] back in a finally block. As a result, the field takes whatever value the call left
/// there, even when the call throws.
/// </summary>
internal sealed class RuntimeBridge
{
    internal static RuntimeBridge instance;

    private string primaryValue;

    private string secondaryValue;

    private int counter;

    private UserInfo user;

    private string firstName;

    private string secondName;
    
    public RuntimeBridge()
    {
        InitializeCounter(ref this.counter);
        this.Initialize();
    }

    static RuntimeBridge()
    {
        LicenseEngineProvider.csj().exy(LicenseEngineProvider.csh(), "a>Pn41GU\\F", null);
    }

    public static RuntimeBridge GetInstance()
    {
        return RuntimeBridge.instance;
    }

    internal SessionState OpenSession(string name, string key)
    {
        object[] arguments = new object[] { this, name, key };
        return (SessionState)LicenseEngineProvider.csj().bkg(LicenseEngineProvider.csh(), "P;Y9T1GU[2", arguments);
    }

    private bool CheckSource(ISessionSource source)
    {
        object[] arguments = new object[] { this, source };
        return (bool)LicenseEngineProvider.csj().bkg(LicenseEngineProvider.csh(), "W\\u^k1GUZr", arguments);
    }

    internal static LogLevel LoadConfig()
    {
        return (LogLevel)LicenseEngineProvider.csj().bkg(LicenseEngineProvider.csh(), "]J_W(1GU[(", null);
    }

    internal static void Reset()
    {
        LicenseEngineProvider.csj().exy(LicenseEngineProvider.csh(), ")E'H01GU\\G", null);
    }

    internal decimal ReadDecimal()
    {
        object[] arguments = new object[] { this };
        return (decimal)LicenseEngineProvider.csj().bkg(LicenseEngineProvider.csh(), "!&c\\k1GU[o", arguments);
    }

    internal decimal ReadTotal()
    {
        object[] arguments = new object[] { this };
        return (decimal)LicenseEngineProvider.csj().bkg(LicenseEngineProvider.csh(), "Pr:KV1GU[s", arguments);
    }

    internal void Notify()
    {
        object[] arguments = new object[] { this };
        LicenseEngineProvider.csj().exy(LicenseEngineProvider.csh(), "7Q*+\\1GU\\8", arguments);
    }

    internal string ReadName()
    {
        object[] arguments = new object[] { this };
        return (string)LicenseEngineProvider.csj().bkg(LicenseEngineProvider.csh(), "nhr?^1GU\\&", arguments);
    }

    private static void InitializeCounter(ref int value)
    {
        object[] arguments = new object[] { value };
        try
        {
            LicenseEngineProvider.csj().exy(LicenseEngineProvider.csh(), "]f%`)1GU\\O", arguments);
        }
        finally
        {
            value = (int)arguments[0];
        }
    }

    private void Initialize()
    {
        object[] arguments = new object[] { this };
        LicenseEngineProvider.csj().exy(LicenseEngineProvider.csh(), "@5]u\"1GU\\P", arguments);
    }
}
