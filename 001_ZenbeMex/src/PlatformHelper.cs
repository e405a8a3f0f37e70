/*
 * Classifies the running OS from Environment.OSVersion, probing two directories named in the
 * string table to split the Unix platform ID, and offers Windows version checks built on the same
 * data. It also tests whether a type named in the string table can be loaded. Finally, it runs an
 * external program without a window and returns its output, error text and exit status, or the
 * exception that stopped it.
 */
using System.Diagnostics;
using System.Text;
using Microsoft.Win32;

internal static class PlatformHelper
{
	public static PlatformKind GetPlatformKind()
	{
		System.PlatformID platform = System.Environment.OSVersion.Platform;
		// Any of the four Windows platform IDs gives WINDOWS before the switch is reached.
		if (platform == System.PlatformID.Win32NT || platform == System.PlatformID.Win32S || platform == System.PlatformID.Win32Windows || platform == System.PlatformID.WinCE)
		{
			return PlatformKind.WINDOWS;
		}
		switch ((int)System.Environment.OSVersion.Platform)
		{
		case (int)System.PlatformID.Unix:
		{
			// Both directories must exist, and one alone gives UNIX. Every helper that calls
			// GetPlatformKind repeats this file-system probe.
			if (System.IO.Directory.Exists(StringTable.cgza(1247108413)) && System.IO.Directory.Exists(StringTable.cgza(1247108398)))
			{
				return PlatformKind.MAC_OS_X;
			}
			return PlatformKind.UNIX;
		}
		case (int)System.PlatformID.MacOSX:
		case 128:
			return PlatformKind.UNIX;
		}
		return PlatformKind.MAC_OS_X;
	}

	public static bool IsWindows()
	{
		return PlatformHelper.GetPlatformKind() == PlatformKind.WINDOWS;
	}

	public static bool IsMacOS()
	{
		return PlatformHelper.GetPlatformKind() == PlatformKind.UNIX;
	}

	public static bool IsAlternateUnix()
	{
		return PlatformHelper.GetPlatformKind() == PlatformKind.LINUX;
	}

	public static bool IsLinux()
	{
		return PlatformHelper.GetPlatformKind() == PlatformKind.MAC_OS_X;
	}

	public static bool IsUnixLike()
	{
		PlatformKind kind = PlatformHelper.GetPlatformKind();
		if (kind != PlatformKind.UNIX && kind != PlatformKind.MAC_OS_X && kind != PlatformKind.LINUX)
		{
			return kind == PlatformKind.IOS;
		}
		return true;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "<Pending>")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL3050:RequiresDynamicCode", Justification = "<Pending>")]
	public static bool IsWindowsVistaOrLater()
	{
		System.OperatingSystem oSVersion = System.Environment.OSVersion;
		System.Version version = oSVersion.Version;
		// Version 6.0 or later gives true. Without a compatibility manifest, newer Windows reports
		// 6.2 here.
		if (oSVersion.Platform == System.PlatformID.Win32NT && version.Major >= 6)
		{
			return true;
		}
		return false;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "<Pending>")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL3050:RequiresDynamicCode", Justification = "<Pending>")]
	public static bool IsWindows7OrLater()
	{
		System.OperatingSystem oSVersion = System.Environment.OSVersion;
		System.Version version = oSVersion.Version;
		// Version 6.1 or later gives true.
		if (oSVersion.Platform == System.PlatformID.Win32NT && ((version.Major == 6 && version.Minor >= 1) || version.Major > 6))
		{
			return true;
		}
		return false;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "<Pending>")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReflectionAnalysis", "IL3050:RequiresDynamicCode", Justification = "<Pending>")]
	public static bool IsMonoRuntime()
	{
		// Type.GetType returns null when the named type cannot be found, so this is a presence
		// test.
		return System.Type.GetType(StringTable.cgza(1247083271)) != null;
	}

	public static ProcessResult RunProcess(string fileName, string[] arguments)
	{
		System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
		processStartInfo.CreateNoWindow = true;
		processStartInfo.UseShellExecute = false;
		processStartInfo.FileName = fileName;
		// A null or empty argument list leaves Arguments unset.
		if (arguments != null && arguments.Length != 0)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string value in arguments)
			{
				// Each argument goes through a string-table format string, with a string-table
				// prefix added when the argument contains a given string-table text.
				stringBuilder.AppendFormat(StringTable.cgza(1247108370), value.Contains(StringTable.cgza(1247032340)) ? StringTable.cgza(1247037905) : string.Empty, value);
			}
			int length = stringBuilder.Length;
			stringBuilder.Length = length - 1;
			processStartInfo.Arguments = stringBuilder.ToString();
		}
		// ReadToEnd and ReadToEndAsync below need both streams redirected, and redirection
		// requires UseShellExecute to be false, as set above.
		processStartInfo.RedirectStandardOutput = true;
		processStartInfo.RedirectStandardError = true;
		ProcessResult result;
		try
		{
			using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo))
			{
				// Standard error is read alongside standard output, so a child that fills one pipe
				// cannot block. WaitForExit then makes ExitCode readable.
				var errorTask = process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				string error = errorTask.Result;
				process.WaitForExit();
				int exitCode = process.ExitCode;
				// Success means exit code 0; output and error text are returned even when the exit
				// code is nonzero.
				result = new ProcessResult(output, exitCode == 0, error, null);
			}
		}
		catch (System.InvalidOperationException ex)
		{
			// Start failures such as a missing program (Win32Exception) or an invalid start setup
			// (InvalidOperationException) come back inside the result with null output; other
			// exceptions propagate.
			result = new ProcessResult(null, false, null, ex);
		}
		catch (System.ComponentModel.Win32Exception ex2)
		{
			result = new ProcessResult(null, false, null, ex2);
		}
		return result;
	}
}
