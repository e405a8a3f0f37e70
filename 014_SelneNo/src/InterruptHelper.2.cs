/// <summary>
/// Throws OperationInterruptedException with the given message when a monitor is supplied and
/// reports it is interrupted; a null monitor never throws.
/// </summary>
[SingleUse]
internal static class InterruptHelper
{
    [SingleUse]
    public static void ThrowIfInterrupted(SelneNo.Multithreading.IInterruptMonitor monitor, string message)
    {
        if (monitor != null && monitor.IsInterrupted)
            throw new SelneNo.CoreExceptions.OperationInterruptedException(message);
    }
}
