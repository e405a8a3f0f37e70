/// <summary>
/// Util class to throw the operation interruption exceptions directly from
/// static context.
/// </summary>
[Api]
internal static class InterruptHelper
{
    /// <summary>
    /// Checks if operation is interrupted; then throws the operation interruption exception.
    /// </summary>
    /// <param name="monitor">The interrupt monitor.</param>
    /// <param name="message">The message.</param>
    [Api]
    public static void ThrowIfInterrupted(
        SelneNo.Multithreading.IInterruptMonitor monitor, string message)
    {
        // A null monitor means the operation cannot be interrupted, so nothing is thrown.
        if (monitor != null && monitor.IsInterrupted)
        {
            throw new SelneNo.CoreExceptions.OperationInterruptedException(message);
        }
    }
}
