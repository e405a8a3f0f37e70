/*
 * Deletes files during cleanup. DeleteFileSafely removes one file if present and reports any
 * failure through the event hub instead of throwing, while DeleteTempFiles removes every top-level
 * *.temp file in a folder and lets exceptions propagate.
 */
using System;
using System.IO;
using GalnoRas.Search.Events;

internal static class FileCleanup
{
    public static void DeleteFileSafely(string fileName, EventHub event_hub)
    {
        Exception exception = null;
        try
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }
        catch (Exception ex)
        {
            exception = ex;
        }
        if (exception != null)
        {
            event_hub.onError(exception.ToString(), false);
        }
    }

    public static void DeleteTempFiles(string outputFolder)
    {
        string[] tempFiles = Directory.GetFiles(outputFolder, "*.temp", SearchOption.TopDirectoryOnly);
        foreach (string temp_file in tempFiles)
        {
            File.Delete(temp_file);
        }
    }
}
