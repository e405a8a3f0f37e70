/*
 * Reports the host operating system and runtime, and runs external commands. GetPlatform maps
 * Environment.OSVersion.Platform to a PlatformKind; each Is* platform helper calls it again and
 * compares the result. The Windows version checks read Environment.OSVersion directly. RunProcess
 * launches a command without a shell, captures both output streams and wraps the outcome, or a
 * start failure, in a ProcessResult instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;

[Metadata("Platform abstraction for system utilities. Manual porting by design.")]
internal static class PlatformUtils
{
    public static PlatformKind GetPlatform()
    {
        PlatformID id = Environment.OSVersion.Platform;
        if (id == PlatformID.Win32NT || id == PlatformID.Win32S
            || id == PlatformID.Win32Windows || id == PlatformID.WinCE)
        {
            return PlatformKind.Windows;
        }
        // Fallback detection for older mono / .NET versions that don't set PlatformID correctly.
        int platform = (int)Environment.OSVersion.Platform;
        // Value 4 is PlatformID.Unix. A macOS host can also report it, so finding both /Library
        // and /Applications picks MacOs over Linux.
        if (platform == 4)
        {
            if (Directory.Exists("/Library") && Directory.Exists("/Applications"))
            { return PlatformKind.MacOs; }
            return PlatformKind.Linux;
        }
        // Codes 6 and 128 map to Linux, and anything else not matched above is reported as MacOs.
        if (platform == 6 || platform == 128)
        { return PlatformKind.Linux; }
        return PlatformKind.MacOs;
    }

    public static bool IsWindows()
    {
        return GetPlatform() == PlatformKind.Windows;
    }

    public static bool IsLinux()
    {
        return GetPlatform() == PlatformKind.Linux;
    }

    public static bool IsOtherUnix()
    {
        return GetPlatform() == PlatformKind.OtherUnix;
    }

    public static bool IsMacOs()
    {
        return GetPlatform() == PlatformKind.MacOs;
    }

    public static bool IsUnixLike()
    {
        var platform = GetPlatform();
        return platform == PlatformKind.Linux
            || platform == PlatformKind.MacOs
            || platform == PlatformKind.OtherUnix
            || platform == PlatformKind.Bsd;
    }

    public static bool IsWindowsVistaOrLater()
    {
        var osVersion = Environment.OSVersion;
        var version = osVersion.Version;
        if (osVersion.Platform != PlatformID.Win32NT)
        {
            return false;
        }
        // Vista is NT 6.0, so any 6.x version or a higher major version passes.
        if (version.Major == 6)
        {
            return version.Minor >= 0;
        }
        return version.Major > 6;
    }

    public static bool IsWindows7OrLater()
    {
        var osVersion = Environment.OSVersion;
        var version = osVersion.Version;
        if (osVersion.Platform != PlatformID.Win32NT)
        {
            return false;
        }
        if (version.Major == 6)
        {
            // Windows 7 is NT 6.1, so 6.0 fails while 6.1 and above pass.
            return version.Minor >= 1;
        }
        return version.Major > 6;
    }

    public static bool IsMono()
    {
        // The Mono runtime defines the Mono.Runtime type, so finding that type identifies Mono.
        return Type.GetType("Mono.Runtime") != null;
    }

    /// <summary>
    /// Run external process and return output.
    /// </summary>
    /// <param name="name">Command to run</param>
    /// <param name="arguments">Array of command arguments</param>
    /// <returns>ProcessResult</returns>
    public static ProcessResult RunProcess(string name, string[] arguments)
    {
        ProcessStartInfo processStart = new ProcessStartInfo();
        processStart.CreateNoWindow = true;
        processStart.UseShellExecute = false;
        processStart.FileName = name;
        if (arguments != null)
        {
            if (arguments.Length > 0)
            {
                var sb = new System.Text.StringBuilder();
                foreach (string arg in arguments)
                {
                    // Embedded quotes are backslash-escaped, and only arguments containing a space
                    // are wrapped in quotes. For example, ab"c becomes ab\"c and a b becomes "a
                    // b". One space follows each argument.
                    string escaped = arg.Replace("\"", "\\\"");
                    sb.AppendFormat("{0}{1}{0} ", escaped.Contains(" ") ? "\"" : "", escaped);
                }
                int length;
                // Removes the trailing space left after the last argument.
                sb.Length = length = sb.Length - 1;
                processStart.Arguments = sb.ToString();
            }
        }
        processStart.RedirectStandardOutput = true;
        processStart.RedirectStandardError = true;

        try
        {
            using (var process = Process.Start(processStart))
            {
                // Stderr is read asynchronously while stdout is read to the end, so neither pipe
                // can fill and block the child process.
                var errorTask = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                string errorOutput = errorTask.Result;
                process.WaitForExit();
                int exitCode = process.ExitCode;
                // Success means exit code 0, and the exception slot is left null.
                return new ProcessResult(output, (exitCode == 0), errorOutput, null);
            }
        }
        catch (InvalidOperationException exp)
        {
            // An InvalidOperationException, for example from an empty file name, comes back inside
            // a failed result with null output.
            return new ProcessResult(null, false, null, exp);
        }
        catch (System.ComponentModel.Win32Exception exp)
        {
            // A Win32Exception, raised for example when the executable cannot be found, is
            // returned the same way.
            return new ProcessResult(null, false, null, exp);
        }
    }
}
