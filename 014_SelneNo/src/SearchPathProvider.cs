/*
 * Picks font search directories by platform. Windows gets the user data path. macOS gets a fixed
 * list, including one path built under the user's documents folder. Linux gets those of four
 * candidate folders that exist at call time. Any other platform throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class SearchPathProvider : PathProviderBase {
    private static readonly string[] unixFontFolders = new[] { StringDecoder.DecodeString(313136354), StringDecoder.DecodeString(313136269), StringDecoder.DecodeString(313136284), StringDecoder.DecodeString(313136289) };

    public string[] GetSearchPaths()
    {
        switch (EnvironmentHelper.GetCurrentPlatform())
        {
            case PlatformKind.Windows:
                return new[] { EnvironmentHelper.GetUserDataPath() };
            case PlatformKind.MacOS:
                return new[] { StringDecoder.DecodeString(313136192), Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + StringDecoder.DecodeString(313136237), StringDecoder.DecodeString(313136247), StringDecoder.DecodeString(313136153), StringDecoder.DecodeString(313136186) };
            case PlatformKind.Linux:
                var values = new List<string>();
                for (int i = 0; i < unixFontFolders.Length; i++)
                {
                    var d = unixFontFolders[i];
                    // Existence is checked on every call, so a folder created later is picked up,
                    // and the array may be empty if none of the candidates exist.
                    if (Directory.Exists(d))
                    {
                        values.Add(d);
                    }
                }
                return values.ToArray();
        }
        throw new InvalidOperationException(StringDecoder.DecodeString(313137118));
    }

    /// <summary>
    /// The configuration name is the font catalog's cache file name.
    /// </summary>
    public string GetConfigName() { return FontCatalog.CacheFileName; }
}
