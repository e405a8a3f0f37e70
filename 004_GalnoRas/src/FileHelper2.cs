/*
 * Writes bytes to temp files and reads files into memory, retrying on IOException and logging each
 * failure to an optional logger.
 */
using System.IO;

internal static class FileHelper2
{
    public static string WriteWithRetry(byte[] data, string proposedPath, TempFileAllocator tempFileContext,
        ErrorLogger logger)
    {
        var iteration = 0;
        while (true)
        {
            try
            {
                var tempStorageFile = tempFileContext.CreateTempFile(proposedPath);
                using (var fs = tempStorageFile.Value)
                {
                    fs.Write(data, 0, data.Length);
                }
                return tempStorageFile.Key;
            }
            catch (IOException ex)
            {
                iteration++;
                LogError(logger, ex.Message);
                // A fourth consecutive failure rethrows; each retry asks for a fresh temp file,
                // with no pause between tries.
                if (iteration > 3) throw;
            }
        }
    }

    public static byte[] ReadWithRetry(string file, ErrorLogger logger, bool deleteOriginal)
    {
        var iteration = 0;
        while (true)
        {
            try
            {
                byte[] result;
                using (var fs = File.OpenRead(file))
                {
                    result = new byte[fs.Length];
                    fs.Read(result, 0, result.Length);
                }

                // Deletion runs only after a successful read, and an IOException from it is
                // logged, not retried.
                if (deleteOriginal)
                    DeleteFile(file, logger);

                return result;
            }
            catch (IOException ex)
            {
                iteration++;
                LogError(logger, ex.Message);
                if (iteration > 3) throw;
            }
        }
    }

    public static void DeleteFile(string file, ErrorLogger logger)
    {
        try
        {
            File.Delete(file);
        }
        catch (IOException ex)
        {
            LogError(logger, ex.Message);
        }
    }

    private static void LogError(ErrorLogger logger, string message)
    {
        // A null logger is allowed; the message is then dropped.
        if (logger != null)
            logger.LogError(message);
    }
}
