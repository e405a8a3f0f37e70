/*
 * Reports its TraceLevel and traces a message, together with an exception, at a given level.
 */
using System;
using System.Diagnostics;

internal interface ILogger {
    TraceLevel GetTraceLevel();
    void Trace(TraceLevel level, String message, Exception exception);
}
