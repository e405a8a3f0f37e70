/*
 * Returns a list of directory paths that depends on the platform, choosing the branch from
 * EnvironmentUtil.GetPlatformKind; GetNotation returns a fixed string.
 */
using System;
using System.Collections.Generic;

internal sealed class AppDataPathProvider : dzp
{
    public AppDataPathProvider()
    {
    }

    /// <summary>
    /// Candidate Windows folders; GetDefaultPaths keeps only those that exist at the time of the
    /// call.
    /// </summary>
    private static readonly string[] WindowsPaths = { StringTable.DecodeString(2109692758), StringTable.DecodeString(2109716057), StringTable.DecodeString(2109716040), StringTable.DecodeString(2109716069) };

    /// <summary>
    /// Gets the default paths for the current platform.
    /// </summary>
    /// <returns>The default paths.</returns>
    public string[] GetDefaultPaths()
    {
        switch (EnvironmentUtil.GetPlatformKind())
        {
            // On macOS the result is the install path plus one path that ekf.adol builds from the
            // local application data folder and three fixed segments. Neither path is checked for
            // existence.
            case PlatformKind2.MacOSX:
            {
                string homePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string localFontPath = ekf.adol(new[] { homePath, StringTable.DecodeString(2109715844),
                    StringTable.DecodeString(2109715892), StringTable.DecodeString(2109692856) });
                return new[] { EnvironmentUtil.GetInstallPath(), localFontPath };
            }

            case PlatformKind2.Linux:
            {
                string homePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Plain string concatenation, with no separator added between the home folder and
                // the suffix.
                string localFontPath = homePath + StringTable.DecodeString(2109692745);
                // The second entry is the same fixed string that was appended to the home folder
                // above.
                return new[] { StringTable.DecodeString(2109715878), StringTable.DecodeString(2109692745), localFontPath };
            }

            case PlatformKind2.Windows:
            {
                // Folders that don't exist are dropped, so the returned array can be empty.
                List<string> paths = new List<string>();
                foreach (string path in WindowsPaths)
                {
                    if (System.IO.Directory.Exists(path))
                    {
                        paths.Add(path);
                    }
                }

                return paths.ToArray();
            }

            // Any platform kind other than these three throws InvalidOperationException.
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109715906));
        }
    }

    public string GetNotation()
    {
        return StringTable.DecodeString(2109587165);
    }
}
