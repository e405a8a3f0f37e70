/*
 * Temp-directory helpers. They create a directory under a random name that does not yet exist,
 * remove a directory's files and then the directory, and copy a file's bytes into a MemoryStream
 * rewound to position 0.
 */
using System;
using System.IO;

internal static class TempFileUtilities
{
    internal static string CreateTempDirectory()
    {
        object syncRoot = new object();
        lock (syncRoot)
        {
            string path;
            // Random names are drawn until one does not exist, so an existing directory is never
            // reused.
            do
            {
                path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }
            while (Directory.Exists(path));

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }

    internal static void DeleteDirectory(string path)
    {
        object syncRoot = new object();
        lock (syncRoot)
        {
            // Deletes only the top-level files. Directory.Delete is called without the recursive
            // flag, so it throws if any subdirectory remains.
            DirectoryInfo directory = new DirectoryInfo(path);
            FileInfo[] files = directory.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                files[i].Delete();
            }
            Directory.Delete(path);
        }
    }

    internal static MemoryStream ReadFileToMemory(string path)
    {
        object syncRoot = new object();
        lock (syncRoot)
        {
            try
            {
                MemoryStream memory = new MemoryStream();
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // The buffer is sized to the file's length, so the whole file is read in one
                    // block.
                    byte[] buffer = new byte[file.Length];
                    file.Read(buffer, 0, buffer.Length);
                    memory.Write(buffer, 0, (int)file.Length);
                    file.Close();
                }
                memory.Position = 0L;
                return memory;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with throw, which keeps the original stack
                // trace.
                LoggerHub.LogError(ex.Message, ex);
                throw;
            }
        }
    }
}
