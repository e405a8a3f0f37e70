/*
 * While alive, it installs an IncrementingClock built from the given time and provision type as
 * the global TimeSource. Dispose calls ResetSource, so a using block limits the swap to its scope.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Header;

internal sealed class TimeProvisionScope : System.IDisposable {
    public TimeProvisionScope(global::System.DateTime time, global::ZenviNor.TimeProvision.TimeProvisionType provisionType)
        => global::TimeSource.SetSource(new global::IncrementingClock(time, provisionType));

    public void Dispose() => global::TimeSource.ResetSource();
}
