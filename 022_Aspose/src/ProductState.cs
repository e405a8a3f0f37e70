/*
 * Keeps process-wide state in static fields: an evaluation counter and licensed and initialized
 * flags, plus a depth value kept per thread. The static constructor, Initialize and GetStatus each
 * invoke the EmbeddedResourceHost instance with its resource stream and a fixed string key.
 * GetStatus casts the returned object to int. The getters and setters add no locking or checks.
 */
using global::System.Linq;

internal sealed class ProductState
{
    private static int evaluationCount;
    private static bool licensed;
    private static bool initialized;
    /// <summary>
    /// ThreadStatic gives each thread its own copy, which starts at 0 on every thread.
    /// </summary>
    [global::System.ThreadStatic]
    private static int threadDepth;

    /// <summary>
    /// Runs once, before the type is first used.
    /// </summary>
    static ProductState()
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "D,jS8;c6Kd", (object[])null);
    }

    public ProductState()
    {
    }

    #region Internal methods

    internal static void Initialize()
    {
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "/6,\\L;c6Kd", (object[])null);
    }

    internal static int GetStatus()
    {
        return (int)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "P#YL];c6Kd", (object[])null);
    }

    #endregion

    internal static int GetThreadDepth()
    {
        return threadDepth;
    }

    internal static void SetThreadDepth( int value )
    {
        threadDepth = value;
    }

    internal static int GetEvaluationCount()
    {
        return evaluationCount;
    }

    internal static void SetEvaluationCount( int value )
    {
        evaluationCount = value;
    }

    internal static bool IsLicensed()
    {
        return licensed;
    }

    internal static void SetLicensed( bool value )
    {
        licensed = value;
    }

    internal static bool IsInitialized()
    {
        return initialized;
    }

    internal static void SetInitialized( bool value )
    {
        initialized = value;
    }
}
