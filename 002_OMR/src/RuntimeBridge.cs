/*
 * Sends each operation to a context obtained from ResourceLoader2, handing it the loader's
 * resource stream and an argument array. Execute is used for actions, and Evaluate for results
 * that are cast to bool, decimal, string, LicenseStatus or NamedFlag. The static constructor runs
 * one Execute before any instance member is used. Each new instance first fills its limit and
 * counters, then sets its license name, all through the same context.
 */
using System.IO;

internal sealed class RuntimeBridge
{
    internal static RuntimeBridge Instance;

    private UnusedHelperOne limit;

    private string licensePath;

    private string licenseName;
    private int count;
    private int totalCount;
    public static RuntimeBridge GetInstance()
    {
        return Instance;
    }
    
    private static void SetLicenseHelper(RuntimeBridge helper)
    {
        object[] args = new object[1];
        args[0] = helper;
        ResourceLoader2.GetContext().Execute(ResourceLoader2.GetResourceStream(), "Ll'`AXGr7$", args);
    }
    /// <summary>
    /// This runs once per application domain, before the first static member access or instance
    /// creation.
    /// </summary>
    static RuntimeBridge()
    {
        ResourceLoader2.GetContext().Execute(ResourceLoader2.GetResourceStream(), "Ll&s+3K9&[", null);
    }

    public RuntimeBridge()
    {
        // Fields cannot be captured by the argument array, so they are passed by ref and written
        // back by the helper.
        GetDefaultSetting(ref this.limit, ref this.count, ref this.totalCount);
        SetLicenseName();
    }

    /// <summary>
    /// The instance, name and text are passed as one array. The result is unboxed to bool, so any
    /// other returned type throws InvalidCastException.
    /// </summary>
    internal bool Check(string name, string text)
    {
        object[] args = new object[3];
        args[0] = this;
        args[1] = name;
        args[2] = text;
        return (bool)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", args);
    }

    internal static LicenseStatus Current()
    {
        return (LicenseStatus)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", null);
    }

    internal static LicenseStatus Current2()
    {
        return (LicenseStatus)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", null);
    }

    internal static void Reset()
    {
        ResourceLoader2.GetContext().Execute(ResourceLoader2.GetResourceStream(), "Ll'K:rJchu", null);
    }


    /// <summary>
    /// The unboxing cast needs a boxed decimal exactly; any other numeric type throws
    /// InvalidCastException. GetRate behaves the same way.
    /// </summary>
    internal decimal GetBalance()
    {
        object[] args = new object[1];
        args[0] = this;
        return (decimal)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", args);
    }

    internal decimal GetRate()
    {
        object[] args = new object[1];
        args[0] = this;
        return (decimal)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", args);
    }

    internal void Refresh()
    {
        object[] args = new object[1];
        args[0] = this;
        ResourceLoader2.GetContext().Execute(ResourceLoader2.GetResourceStream(), "Ll&[#F,c3@", args);
    }

    private static bool CheckSubscription(Subscription subscription)
    {
        object[] args = new object[1];
        args[0] = subscription;
        return (bool)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", args);
    }

    internal string GetKey()
    {
        object[] args = new object[1];
        args[0] = this;
        return (string)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", args);
    }

    internal NamedFlag GetConfig()
    {
        object[] args = new object[1];
        args[0] = this;
        return (NamedFlag)ResourceLoader2.GetContext().Evaluate(ResourceLoader2.GetResourceStream(), "", args);
    }

    private static void GetDefaultSetting(ref UnusedHelperOne limit, ref int count, ref int totalCount)
    {
        object[] args = new object[3];
        // The values are boxed into the array, so changes made by Execute reach the caller only
        // through the copy-back below.
        args[0] = limit;
        args[1] = count;
        args[2] = totalCount;

        ContextHandle context = ResourceLoader2.GetContext();
        Stream stream = ResourceLoader2.GetResourceStream();
        try
        {
            context.Execute(stream, "Ll()KduBBK", args);
        }
        finally
        {
           // The finally block copies the array back into the ref parameters even when Execute
           // throws, so the caller's fields take whatever the array holds at that point.
           limit = (UnusedHelperOne)args[0];
           count = (int)args[1];
           totalCount = (int)args[2];
        }


    }

    private void SetLicenseName()
    {
        object[] args = new object[1];
        args[0] = this;
        ResourceLoader2.GetContext().Execute(ResourceLoader2.GetResourceStream(), "Ll(;Q5`Leb", args);
    }
}
