using System;

namespace OfficeOperation
{
    /// <summary>
    /// Every call site logs through this class. The method body is empty, so no log is written.
    /// </summary>
    static class CLog
    {
        public static void writelog(String fileName, String strLogInfo)
        {
        }
    }
}
