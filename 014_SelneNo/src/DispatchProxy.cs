/// <summary>
/// Every operation forwards to an invoker obtained from Resources. It packs its arguments into an
/// object array, usually with this instance first, opens a resource stream, and passes both with a
/// fixed identifier string to the invoker. Void calls use Execute; calls that return a value use
/// Evaluate and cast its result to the declared type. The static constructor runs one Execute with
/// no arguments before any member is used. Construction first fills the state and the two integer
/// fields through Initialize, then hands the new instance to the invoker, so those fields are set
/// before that call sees it.
/// </summary>
internal sealed class DispatchProxy
{
    /// <summary>
    /// Read by GetInstance, which returns null while this field is unset.
    /// </summary>
    internal static DispatchProxy Instance;

    private DispatchState state;
    private string firstKey;
    private string secondKey;
    private int firstValue;
    private int secondValue;

    public DispatchProxy()
    {
        // Initialize must run first: its ref arguments receive the values written back by the
        // invoker before InitializeInstance passes this along.
        Initialize(ref state, ref firstValue, ref secondValue);
        InitializeInstance();
    }

    static DispatchProxy()
    {
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "AMZ/#1,CVr";
        invoker.Execute(stream, id, null);
    }

    public static DispatchProxy GetInstance()
    {
        return Instance;
    }

    private static void Register(DispatchProxy proxy)
    {
        object[] args = { proxy };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "p+nN_1,CVr";
        invoker.Execute(stream, id, args);
    }

    internal bool MatchesKey(string text, string key)
    {
        object[] args = { this, text, key };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "!])Yj1,CVq";
        // Evaluate returns object, so a non-bool result makes this cast throw
        // InvalidCastException, and a null result fails the unboxing with NullReferenceException.
        return (bool)invoker.Evaluate(stream, id, args);
    }

    internal static DispatchResult GetPrimaryBuffer()
    {
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "ZSOEq1,CVW";
        return (DispatchResult)invoker.Evaluate(stream, id, null);
    }

    internal static DispatchResult GetSecondaryBuffer()
    {
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "4u5#Q1,CVZ";
        return (DispatchResult)invoker.Evaluate(stream, id, null);
    }

    internal static void Flush()
    {
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "[kfiu1,CVr";
        invoker.Execute(stream, id, null);
    }

    internal decimal GetScale()
    {
        object[] args = { this };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "=u.um1,CVY";
        decimal result = (decimal)invoker.Evaluate(stream, id, args);
        return result;
    }

    internal decimal GetOffset()
    {
        object[] args = { this };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "OY\\gO1,CV\\";
        return (decimal)invoker.Evaluate(stream, id, args);
    }

    internal void Refresh()
    {
        object[] args = { this };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "-o3\\;1,CVg";
        invoker.Execute(stream, id, args);
    }

    private static bool CheckRecord(PaymentRecord record)
    {
        object[] args = { record };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "lSC@T1,CV[";
        return (bool)invoker.Evaluate(stream, id, args);
    }

    internal string GetDescription()
    {
        object[] args = { this };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "a>5Y11,CV^";
        return (string)invoker.Evaluate(stream, id, args);
    }

    internal NamedFlag CreateView()
    {
        object[] args = { this };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "&2Q.#1,CV`";
        return (NamedFlag)invoker.Evaluate(stream, id, args);
    }

    internal bool IsReady()
    {
        object[] args = { this };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "F>Ga21,CV_";
        return (bool)invoker.Evaluate(stream, id, args);
    }

    internal void SetLevel(int level)
    {
        object[] args = { this, level };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        var id = "pbO`a1,CV_";
        invoker.Execute(stream, id, args);
    }

    private static void Initialize(ref DispatchState state, ref int first, ref int second)
    {
        // The values are boxed into the array, so the invoker can report changes only by replacing
        // array elements, which the finally block copies back.
        object[] args = { state, first, second };
        var invoker = Resources.GetInvoker();
        var stream = Resources.OpenResource();
        try
        {
            invoker.Execute(stream, "EAKF/1,CUS", args);
        }
        finally
        {
            // This runs even when Execute throws; the ref arguments then get whatever the array
            // holds, which is the original values if nothing was replaced.
            state = (DispatchState)args[0];
            first = (int)args[1];
            second = (int)args[2];
        }
    }

    private void InitializeInstance()
    {
        object[] args = { this };
        // Passes this alone, and unlike Initialize nothing is copied back afterwards.
        Resources.GetInvoker().Execute(Resources.OpenResource(), "$SsUs1,CUU", args);
    }
}
