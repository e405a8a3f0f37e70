/*
 * Logger with entries for information, warnings, and messages paired with an exception.
 */
using System;

internal interface ILogger2
{
	void LogInfo(string message);

	void LogWarning(string message);

	void LogException(string message, Exception exception);
}
