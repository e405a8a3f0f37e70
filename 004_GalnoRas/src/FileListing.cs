/// <summary>
/// Collects file paths under a directory. Without recursion it takes only that directory's own
/// files; with recursion it walks depth-first and lists each directory's files before descending
/// into its subdirectories.
/// </summary>
internal static class FileListing {
    public static System.Collections.Generic.List<string> ListFiles(string path, bool recursive) {
        var files = new System.Collections.Generic.List<string>();

        if (recursive) {
            CollectFiles(files, path);
        } else {
            files.AddRange(System.IO.Directory.GetFiles(path));
        }

        return files;
    }

    private static void CollectFiles(System.Collections.Generic.List<string> files, string path) {
        files.AddRange(System.IO.Directory.GetFiles(path));

        foreach (var directory in System.IO.Directory.GetDirectories(path)) {
            CollectFiles(files, directory);
        }
    }
}
