using System;

namespace OfficeOperation
{
    /// <summary>
    /// Every call site logs through this class. A line is appended to the named log file; a bare
    /// name such as "Log.txt" lies beside the program.
    /// </summary>
    static class CLog
    {
        public static void writelog(String fileName, String strLogInfo)
        {
            System.IO.File.AppendAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName), strLogInfo + Environment.NewLine);
        }
    }
}
