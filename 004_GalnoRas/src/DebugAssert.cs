/*
 * Wraps System.Diagnostics.Debug for assertions, trace logging and indentation. Most public
 * methods carry [Conditional("DEBUG_ASSERT")], so the compiler drops calls to them unless
 * DEBUG_ASSERT is defined where the call is compiled; BreakInDebugger depends on DEBUG instead.
 * Static fields hold the shared state. Regex filters added by SetFilterPatterns gate
 * LogWarningFormatted, and the DebugLogger installed by AssertWithTarget must exist before
 * LogInfo, LogError or LogToSink run, or they throw. Pattern updates and filter matching share one
 * lock, while entry numbering is kept per thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;

#nullable disable
[Metadata("This is only really need in C# since it just adds some debugging facilities (like break on assert?).")]
internal static class DebugAssert
{
  /// <summary>
  /// Checked before throwOnFail in AssertWithDetail, so when both flags are set a failed assertion
  /// breaks into the debugger and does not throw.
  /// </summary>
  private static bool breakOnFail;
  private static bool throwOnFail;
  public static DebugHook ValueHook;
  /// <summary>
  /// Each thread starts at 0 and BuildEntry pre-increments the counter, so the first entry on every
  /// thread is numbered 1.
  /// </summary>
  [ThreadStatic]
  private static long entryCounter;
  private static DebugLogger logger;
  /// <summary>
  /// Stays null until SetFilterPatterns adds a pattern, and HasFilters reads null as "no
  /// filtering"; once created, the list only grows.
  /// </summary>
  private static List<Regex> filterPatterns = (List<Regex>) null;
  private static readonly object syncRoot = new object();
  private static readonly DateTime startTime = DateTime.UtcNow;

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void SetAssertUiEnabled(bool enabled)
  {
    // Looks up the listener registered as "Default"; if it was removed or replaced by another
    // listener type, the cast yields null and the setting is skipped without error.
    DefaultTraceListener listener = DebugAssert.GetListeners()["Default"] as DefaultTraceListener;
    if (listener == null)
      return;
    listener.AssertUiEnabled = enabled;
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void SetBreakOnFail(bool value) => DebugAssert.breakOnFail = value;

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void SetThrowOnFail(bool value) => DebugAssert.throwOnFail = value;

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void Checkpoint()
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void AssertCondition(bool condition)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void AssertMessage(bool condition, string message)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void AssertWithDetail(bool flag, string message, string detailMessage)
  {
    if (flag)
      return;
    // A failed check breaks when breakOnFail is set, otherwise throws only when throwOnFail is
    // set; with both flags off it returns quietly.
    if (DebugAssert.breakOnFail)
    {
      Debugger.Break();
    }
    else
    {
      if (!DebugAssert.throwOnFail)
        return;
      // The exception text is the stack trace captured here, including file and line information,
      // not the assertion message.
      throw new InvalidOperationException(new StackTrace(0, true).ToString());
    }
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogMessage(string message)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogMessageDetail(string message, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarning(string message)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogObject(object value)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarningDetail(string message, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogObjectDetail(object value, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarningIf(bool condition, string message)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void AssertObject(bool condition, object value)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarningIfDetail(bool condition, string message, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void AssertObjectDetail(bool condition, object value, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void TraceMessage(string message)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarningObject(object value)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void TraceMessageDetail(string message, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarningObjectDetail(object value, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void TraceMessageIf(bool condition, string message)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarningIfObject(bool condition, object value)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void TraceMessageIfDetail(bool condition, string message, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogWarningIfObjectDetail(bool condition, object value, string detail)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void FlushLog()
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void ResetLog()
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void MarkSection()
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void EnterSection()
  {
  }

  /// <summary>
  /// These Debug wrappers have no Conditional attribute, so they run in every build.
  /// </summary>
  [DebuggerStepThrough]
  public static int GetIndentLevel() => Debug.IndentLevel;

  [DebuggerStepThrough]
  public static void SetIndentLevel(int value) => Debug.IndentLevel = value;

  [DebuggerStepThrough]
  public static int GetIndentSize() => Debug.IndentSize;

  [DebuggerStepThrough]
  public static void SetIndentSize(int value) => Debug.IndentSize = value;

  [DebuggerStepThrough]
  public static TraceListenerCollection GetListeners() => Debug.Listeners;

  [DebuggerStepThrough]
  public static bool GetAutoFlush() => Debug.AutoFlush;

  [DebuggerStepThrough]
  public static void SetAutoFlush(bool value) => Debug.AutoFlush = value;

  /// <summary>
  /// Bound to DEBUG rather than DEBUG_ASSERT, so calls stay in any build that defines DEBUG.
  /// </summary>
  [Conditional("DEBUG")]
  [DebuggerStepThrough]
  public static void BreakInDebugger() => Debugger.Break();

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogType(Type type)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  [DebuggerStepThrough]
  public static void LogText(string text)
  {
  }

  public static object ApplyHook(object value)
  {
    // Returns null both when no hook is set and when the hook itself returns null, so a null
    // result does not tell the two cases apart.
    if (DebugAssert.ValueHook == null)
      return (object) null;
    DebugHook hook = DebugAssert.ValueHook;
    return hook(value);
  }

  [Conditional("DEBUG_ASSERT")]
  public static void LogFormat(string format, object[] args)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  private static void LogAtFrame(int frameOffset, string format, object[] args)
  {
    if (!DebugAssert.HasFilters())
      return;
    string message = DebugAssert.FormatMessage(format, args);
    DebugAssert.MatchesFilter(DebugAssert.BuildEntry(frameOffset, message));
  }

  private static bool MatchesFilter(string text)
  {
    // Null text never matches. Otherwise the first matching pattern ends the search with true.
    // Callers check HasFilters first, because iterating a null list would throw.
    if (text == null)
      return false;
    lock (DebugAssert.syncRoot)
    {
      foreach (Regex regex in DebugAssert.filterPatterns)
      {
        if (regex != null && regex.IsMatch(text))
          return true;
      }
    }
    return false;
  }

  private static string BuildEntry(int frameOffset, string message)
  {
    TimeSpan timeSpan = DateTime.UtcNow - DebugAssert.startTime;
    // Frame 0 is BuildEntry and frame 1 is its caller, so skipping frameOffset + 2 frames names
    // the method above that caller; JIT inlining can shift which method is found.
    System.Reflection.MethodBase method = new StackFrame(frameOffset + 2).GetMethod();
    string str1 = string.Format("{0}.{1}", (object) method.DeclaringType.FullName, (object) method.Name);
    string empty = string.Empty;
    // A null or empty message adds nothing, so the entry ends at Type.Method.
    if (!string.IsNullOrEmpty(message))
      empty = string.Format(", {0}", (object) message);
    // Example: 1 h 2 min 3 s 45 ms after start, on thread 7, entry 12, gives
    // "[01:02:03:00045,7,00012]\t", then one space per ZenbeMex.Layout frame, Type.Method and
    // ", message". Hours is only the hours component, so the clock restarts after 24 hours.
    return string.Format("[{0,2:00}:{1,2:00}:{2,2:00}:{3,5:00000},{4},{5,5:00000}]\t{6}{7}{8}", (object) timeSpan.Hours, (object) timeSpan.Minutes, (object) timeSpan.Seconds, (object) timeSpan.Milliseconds, (object) Thread.CurrentThread.ManagedThreadId, (object) ++DebugAssert.entryCounter, (object) new string(' ', DebugAssert.GetLayoutDepth()), (object) str1, (object) empty);
  }

  private static string FormatMessage(string format, object[] args)
  {
    // Nulls are replaced with the text "null" inside the caller's own array, so the change is
    // still visible after the call.
    if (args != null)
    {
      for (int index = 0; index < args.Length; ++index)
      {
        if (args[index] == null)
          args[index] = (object) "null";
      }
    }
    // String.Format runs only with a non-empty format and at least one argument. Otherwise format
    // comes back unchanged, so "x={0}" with no args stays "x={0}" instead of throwing; with [null]
    // it gives "x=null".
    return string.IsNullOrEmpty(format) || args == null || args.Length == 0 ? format : string.Format(format, args);
  }

  /// <summary>
  /// Passing true installs a new DebugLogger for state, replacing any earlier one. Passing false
  /// clears it: LogEntry and the format methods then skip, and LogInfo, LogError and LogToSink
  /// throw.
  /// </summary>
  [Conditional("DEBUG_ASSERT")]
  public static void AssertWithTarget(bool enabled, FilterState state) => DebugAssert.SetLogger(enabled ? new DebugLogger(state) : (DebugLogger) null);

  [Conditional("DEBUG_ASSERT")]
  public static void LogObjectFormat(object value, string format, object[] args)
  {
  }

  [Conditional("DEBUG_ASSERT")]
  public static void LogEntry(object value, LayoutFlags flags, string format, object[] args)
  {
    if (DebugAssert.GetLogger() == null)
      return;
    DebugAssert.GetLogger().arzq(value, flags);
  }

  [Conditional("DEBUG_ASSERT")]
  public static void LogWarningFormat(object value, string format, object[] args)
  {
    if (DebugAssert.GetLogger() == null)
      return;
    DebugAssert.GetLogger().arzq(value);
  }

  [Conditional("DEBUG_ASSERT")]
  public static void LogWarningFormatted(string format, params object[] args)
  {
    // Needs both a logger and a pattern list, and passes the formatted text on only when a pattern
    // matches it; with no filters set, nothing is logged.
    if (DebugAssert.GetLogger() == null || !DebugAssert.HasFilters())
      return;
    string message = DebugAssert.FormatMessage(format, args);
    if (!DebugAssert.MatchesFilter(message))
      return;
    DebugAssert.GetLogger().arzq(message);
  }

  [Conditional("DEBUG_ASSERT")]
  public static void LogInfo(string message)
  {
    // Throws InvalidOperationException unless a logger is set; each call wraps it in a new
    // InfoLogger.
    DebugAssert.EnsureLogger();
    new InfoLogger(DebugAssert.GetLogger()).Log(message);
  }

  [Conditional("DEBUG_ASSERT")]
  public static void LogError(string message)
  {
    DebugAssert.EnsureLogger();
    new CsvLogExporter(DebugAssert.GetLogger()).Log(message);
  }

  [Conditional("DEBUG_ASSERT")]
  public static void LogToSink(ILogSink2 sink)
  {
    DebugAssert.EnsureLogger();
    sink.__n871f277c83d5c45d397fa583(DebugAssert.GetLogger());
  }

  private static void EnsureLogger()
  {
    if (DebugAssert.GetLogger() == null)
      throw new InvalidOperationException("DebugLogger has not been initialized.");
  }

  public static void SetFilterPatterns(string[] patterns)
  {
    // Patterns are appended to those already set and never removed. Each is compiled
    // case-insensitive, with . also matching newlines.
    lock (DebugAssert.syncRoot)
    {
      foreach (string pattern in patterns)
      {
        // The list is created with the first pattern, so an empty array leaves filtering off. An
        // invalid pattern throws ArgumentException, and the patterns added earlier in the same
        // call are kept.
        if (DebugAssert.filterPatterns == null)
          DebugAssert.filterPatterns = new List<Regex>();
        DebugAssert.filterPatterns.Add(new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled));
      }
    }
  }

  private static bool HasFilters() => DebugAssert.filterPatterns != null;

  /// <summary>
  /// Counts the frames on the current stack whose declaring type name starts with
  /// ZenbeMex.Layout. The count is used as the indent in spaces.
  /// </summary>
  private static int GetLayoutDepth()
  {
    int num = 0;
    StackTrace stackTrace = new StackTrace();
    for (int index = 0; index < stackTrace.FrameCount; ++index)
    {
      // The comparison is ordinal, so case must match exactly, and a namespace such as
      // ZenbeMex.LayoutX also counts.
      if (stackTrace.GetFrame(index).GetMethod().DeclaringType.FullName.StartsWith("ZenbeMex.Layout", StringComparison.Ordinal))
        ++num;
    }
    return num;
  }

  [Conditional("DEBUG_ASSERT")]
  public static void SetLogFile(string path)
  {
    // A null or empty path falls back to debug_log.txt in the GetLogPath folder, which may create
    // that folder.
    if (string.IsNullOrEmpty(path))
      path = DebugAssert.GetLogPath("debug_log.txt");
    DefaultTraceListener listener = Debug.Listeners["Default"] as DefaultTraceListener;
    if (listener == null)
      return;
    listener.LogFileName = path;
  }

  public static string GetLogPath(string fileName)
  {
    // Under the user's Personal special folder. CreateDirectory also builds missing parents, and a
    // rooted fileName replaces the folder entirely, as Path.Combine does.
    string folderPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "aspose_logs");
    if (!System.IO.Directory.Exists(folderPath))
      System.IO.Directory.CreateDirectory(folderPath);
    return System.IO.Path.Combine(folderPath, fileName);
  }

  private static DebugLogger GetLogger() => DebugAssert.logger;

  private static void SetLogger(DebugLogger value) => DebugAssert.logger = value;
}
