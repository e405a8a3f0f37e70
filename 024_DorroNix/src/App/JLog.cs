using System;
using System.Diagnostics;
using System.IO;

namespace DorroNix.App
{
    public class JLog
    {
        /// <summary>
        /// Appends a timestamped line to JKLog/jikedorronix.log next to the main executable. If that
        /// folder does not exist, nothing is logged, because it is never created here.
        /// </summary>
        public static void WriteLog(String logMsg)
        {
            string mainModuleFile = Process.GetCurrentProcess().MainModule.FileName;
            var dirPath = Path.GetDirectoryName(mainModuleFile) + "/JKLog/";
            if (!Directory.Exists(dirPath))
            {
                return;
            }
            string logPath = Path.Combine(dirPath, "jikedorronix.log");
            var fileMsg = String.Format("[{0:yyyy-MM-dd HH:mm:ss}]{1}", DateTime.Now, logMsg);
            using (StreamWriter writer = new StreamWriter(logPath, true))
            {
                writer.WriteLine(fileMsg);
            }
        }
    }
}
