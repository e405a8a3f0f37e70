/*
 * Appends text lines to a log file placed under a fixed sub-path of the nearest ancestor folder of
 * the executing assembly that contains a named subfolder. The folder is located once, created if
 * missing, and cached in a static field. If no ancestor matches, messages are dropped silently. A
 * static lock serializes appends made through AppendLine.
 */
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Aspose file logger. 
/// </summary>
internal sealed class LogFileWriter
{
    private static string logDirectory;

    /// <summary>
    /// Lock for writing to the log file.
    /// </summary>
    private static object syncRoot = new object();

    public LogFileWriter()
    {
        
    }

    /// <summary>
    /// Gets the log directory path. 
    /// </summary>
    /// <returns>The log directory path.</returns>
    private static string GetLogDirectory()
    {
        if (logDirectory != null)
        {
            return logDirectory;
        }

        var resolved = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        var subfolderNames = new[] { StringTable.GetString(1522928093) };

        DirectoryInfo search = new DirectoryInfo(resolved);
        // Starts at the assembly's own folder and stops at the first directory whose child folders
        // include every name in subfolderNames.
        for (; search != null; search = search.Parent)
        {
            var directories = search.GetDirectories();
            int found = 0;
            foreach (var directory in directories)
            {
                if (Array.IndexOf(subfolderNames, directory.Name) > -1)
                {
                    found++;
                }
            }

            if (found == subfolderNames.Length)
            {
                break;
            }
        }

        if (search == null)
        {
            return null;
        }

        var path = UriPathUtil.JoinSegments(new string[] { search.FullName, StringTable.GetString(1522928093), StringTable.GetString(1522928077) });
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // Only a found path is cached; when the walk fails, each AppendLine call repeats it.
        logDirectory = path;
        return path;
    }

    public static void AppendLine(string msg)
    {
        string dir = GetLogDirectory();
        if (dir == null)
        {
            return;
        }

        string fpath = UriPathUtil.JoinSegments(new string[] { dir, StringTable.GetString(1522928054) });
        // File.AppendText creates the file if it is absent; the writer is disposed after each
        // line, which flushes it.
        lock (syncRoot)
        {
            using (StreamWriter sw = File.AppendText(fpath))
            {
                sw.WriteLine(msg);
            }
        }
    }
}
