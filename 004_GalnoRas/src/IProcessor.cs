/*
 * Logging sink that takes a level, a category and a message, with overloads that add one or two
 * extra object arguments.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal interface IProcessor
{
	void Log(LogLevel3 level, LogCategory category, string message);

	void Log(LogLevel3 level, LogCategory category, string message, object arg1);

	void Log(LogLevel3 level, LogCategory category, string message, object arg1, object arg2);
}
