/*
 * Logs plain messages, errors with an exception, bare exceptions and informational messages.
 */
using System;

internal interface ILogSink {
    void Log(String message);
    void LogError(String message, Exception exception);
    void LogException(Exception exception);
    void LogInfo(String message);
}
