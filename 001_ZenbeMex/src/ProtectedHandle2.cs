/// <summary>
/// A handle whose construction, static setup and comparison are all carried out by handing the
/// instance and its arguments to RuntimeBridge.GetCurrent(), together with
/// RuntimeBridge.GetContextToken() and a string key. The static constructor runs an action once
/// before first use; the instance constructor runs an action with the part name; IsSameAs casts the
/// bridge's result to bool. GetInstance returns s_instance, and the nested ConfigState only
/// declares fields.
/// </summary>
internal sealed class ProtectedHandle2
{
    private static readonly ProtectedHandle2 s_instance;

    private readonly ValueProvider<object> m_values;

    internal ProtectedHandle2(string partName)
    {
        this.Initialize(partName);
    }

    static ProtectedHandle2()
    {
        RuntimeBridge.GetCurrent().InvokeAction(RuntimeBridge.GetContextToken(), "kCePBK7\\Zi", null);
    }

    /// <summary>
    /// Determines whether this handle is the same as <paramref name="partA"/>.
    /// </summary>
    internal bool IsSameAs(ProtectedHandle2 partA)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = partA;
        return (bool)RuntimeBridge.GetCurrent().InvokeFunction(RuntimeBridge.GetContextToken(), "pkFKUK7\\[/", args);
    }

    /// <summary>
    /// Returns the shared instance.
    /// </summary>
    /// <returns></returns>
    internal static ProtectedHandle2 GetInstance()
    {
        return s_instance;
    }

    private void Initialize(string partName)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = partName;
        RuntimeBridge.GetCurrent().InvokeAction(RuntimeBridge.GetContextToken(), "ObAFAK7\\Zh", args);
    }

    private sealed class ConfigState
    {
        public char marker;
        public ValueProvider<int> counters;
        public ValueProvider<HandlerInfo> handlers;
    }
}
