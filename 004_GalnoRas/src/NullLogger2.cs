/*
 * Implements the logger interface with empty methods, so messages are discarded; Instance is one
 * shared, stateless object.
 */
using System;

internal sealed class NullLogger2 : GalnoRas.Merger.Logging.ILogger {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly GalnoRas.Merger.Logging.ILogger Instance = new NullLogger2();
    public void Trace(string message) {
    }
    public void Warning(string message) {
    }
    public void Error(string message, Exception ex) {
    }
}
