/// <summary>
/// Resolves user-supplied file paths to absolute paths. A direct full-path expansion is tried
/// first; only if that looks relative and finds no file are the merger base directory and then the
/// application base directory probed. It also builds the default output folder under the merger
/// base directory.
/// </summary>
internal sealed class PathHelper {
    public static string GetDirectoryOfFile(string filePath) {
        return System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(filePath));
    }

    public static string GetDefaultDirectory() {
        return System.IO.Path.Combine(MergerEnvironment.GetInstance6().GetBaseDirectory(), MergerEnvironment.GetInstance6().GetOutputFolderName());
    }

    /// <summary>
    /// The returned dictionary always holds exactly one entry. Its key is true when normalisation
    /// changed the path or threw; its value is the full path, or empty on failure. For example,
    /// "a.txt" expands against the current directory to a different string, so the key is true.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<bool, string> TryGetFullPath(string path) {
        System.Collections.Generic.Dictionary<bool, string> aKey = new System.Collections.Generic.Dictionary<bool, string>();
        try {
            string fullPath = System.IO.Path.GetFullPath(path);
            if (fullPath != path) {
                aKey.Add(true, fullPath);
            } else {
                aKey.Add(false, fullPath);
            }
        } catch {
            aKey.Add(true, string.Empty);
        }
        return aKey;
    }

    public static string ResolveFilePath(string path) {
        bool isRelative = true;
        string fullPath = string.Empty;
        // The loop only copies out the single entry. When the path is already absolute and
        // canonical, isRelative ends up false and no probing happens.
        foreach (var item in TryGetFullPath(path)) {
            isRelative = item.Key;
            fullPath = item.Value;
        }
        // Probing runs only for paths that changed on expansion and whose expanded form is missing
        // or empty.
        if (isRelative && (string.IsNullOrEmpty(fullPath) || !System.IO.File.Exists(fullPath))) {
            try {
                string basePath = System.IO.Path.Combine(MergerEnvironment.GetInstance6().GetBaseDirectory(), path);
                if (System.IO.File.Exists(basePath)) {
                    return System.IO.Path.GetFullPath(basePath);
                }
                string appPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, path);
                if (System.IO.File.Exists(appPath)) {
                    return System.IO.Path.GetFullPath(appPath);
                }
            } catch (System.Exception inner) {
                // Any exception while probing is wrapped as FileNotFoundException. If neither
                // probe finds a file, the unverified fullPath is returned instead, and it may be
                // empty.
                throw new System.IO.FileNotFoundException($"The file '{path}' is not found.", inner);
            }
        }
        return fullPath;
    }
}
