using System;
using GalnoRas.Signature;

/// <summary>
/// Provides functions for supporting file paths
/// </summary>
internal static class FileHelper3
{
    /// <summary>
    /// Checks whether the path is a file URI.
    /// </summary>
    /// <param name="path">The path.</param>
    internal static bool IsFileUri(string path)
    {
        var isNetwork = false;
        try
        {
            // Any path the Uri constructor rejects, including null or a relative path, makes this
            // return false instead of throwing.
            isNetwork = new System.Uri(path).IsFile;
        }
        catch
        {
            return isNetwork;
        }

        return isNetwork;
    }

    /// <summary>
    /// Checks whether the url is an absolute http or https url.
    /// </summary>
    /// <param name="url">The url path.</param>
    internal static bool IsHttpUrl(string url)
    {
        bool isAbsoluteWebUrl = false;
        if (!string.IsNullOrEmpty(url))
        {
            Uri webUrl;
            // Relative urls fail TryCreate, and absolute urls with other schemes, such as ftp or
            // file, give false.
            if (isAbsoluteWebUrl = Uri.TryCreate(url, UriKind.Absolute, out webUrl))
            {
                isAbsoluteWebUrl = webUrl.Scheme == Uri.UriSchemeHttp || webUrl.Scheme == Uri.UriSchemeHttps;
            }
        }

        return isAbsoluteWebUrl;
    }

    /// <summary>
    /// Function to make the output file unique, if already exists
    /// </summary>
    /// <param name="path">The file path</param>
    /// <param name="overWriteFile">Allow to override the input file</param>
    internal static string GetUniqueFileName(string path, bool overWriteFile)
    {
        string uniquePath = path;

        if (System.IO.File.Exists(uniquePath))
        {
            // When overwriting is allowed, the existing path is returned as it is.
            if (overWriteFile is false)
            {
                // get the parts of the file path
                var directory = System.IO.Path.GetDirectoryName(uniquePath) + "";
                var extension = System.IO.Path.GetExtension(uniquePath);
                var name = System.IO.Path.GetFileNameWithoutExtension(uniquePath);

                // appending a counter to file name
                var count = 1;

                while (System.IO.File.Exists(uniquePath))
                {
                    // Counting starts at 1 and always builds on the base name: with report.pdf and
                    // report(1).pdf present, the result is report(2).pdf.
                    var currentFileName = string.Format("{0}({1}){2}", name, count++, extension);
                    uniquePath = System.IO.Path.Combine(directory, currentFileName);
                }
            }
        }

        return uniquePath;
    }

    /// <summary>
    /// The create directory function.
    /// </summary>
    /// <param name="path">The directory path.</param>
    internal static void EnsureDirectory(string path)
    {
        // Null or empty is a no-op, which also covers GetDirectoryName returning null for a root
        // path.
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        if (System.IO.Directory.Exists(path))
        {
            return;
        }

        System.IO.Directory.CreateDirectory(path);
    }

    /// <summary>
    /// The do file check function.
    /// </summary>
    /// <param name="signSettings">The settings of the signature.</param>
    /// <param name="path">The path of the file.</param>
    internal static bool ValidateFileExists(SignatureSettings signSettings, string path)
    {
        bool hasError = true;

        // Both checks always run. An empty path fails File.Exists as well, so it reports both
        // errors.
        if (string.IsNullOrEmpty(path))
        {
            hasError = false;
            ErrorReporter2.ReportError(signSettings, "GALNORAS.SIGNATURE.HANDLER.FILENOTFOUND_NONAME");
        }

        if (!System.IO.File.Exists(path))
        {
            hasError = false;
            ErrorReporter2.ReportError(signSettings, "GALNORAS.SIGNATURE.HANDLER.FILENOTFOUND_WITHNAME", path);
        }

        // Despite the variable name, true means the file exists and false means an error was
        // reported.
        return hasError;
    }

    /// <summary>
    /// Creates the directory that holds the file.
    /// </summary>
    /// <param name="signSettings">The settings of the signature.</param>
    /// <param name="path">The path of the file.</param>
    internal static bool CreateParentDirectory(SignatureSettings signSettings, string path)
    {
        bool hasError = false;

        if (string.IsNullOrEmpty(path))
        {
            hasError = false;
            ErrorReporter2.ReportError("GALNORAS.SIGNATURE.HANDLER.FILENOTFOUND_WITHNAME", path);
            return hasError;
        }

        // A bare file name such as "a.txt" has no directory to create. "sub\a.txt" or a rooted
        // path creates its parent directory.
        if (System.IO.Path.IsPathRooted(path))
        {
            // handle absolute file path
            EnsureDirectory(System.IO.Path.GetDirectoryName(path));
        }
        else if (!System.IO.Path.GetFileName(path).Equals(path))
        {
            // handle relative file path
            EnsureDirectory(System.IO.Path.GetDirectoryName(path));
        }

        // Always false in the code shown, whatever path is passed.
        return hasError;
    }

    /// <summary>
    /// The get file size function.
    /// </summary>
    /// <param name="path">The path of the file.</param>
    /// <return>Result of the file size in bytes.</return>
    internal static long GetFileSize(string path)
    {
        System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
        var res = fileInfo.Length;
        return res;
    }

    /// <summary>
    /// The get file size function.
    /// </summary>
    /// <param name="path">The path of the file.</param>
    /// <return>Result of the file size in megabytes.</return>
    internal static double GetFileSizeMb(string path)
    {
        // 1048576 is 1024 * 1024; dividing by a double keeps fractions, so 524288 bytes gives 0.5
        // rather than 0.
        var res = GetFileSize(path) / 1048576.0;
        return res;
    }

    /// <summary>
    /// The get stream size function.
    /// </summary>
    /// <param name="streamData">The stream data.</param>
    /// <return>Result of the stream size in megabytes.</return>
    internal static double GetStreamSizeMb(System.IO.Stream streamData)
    {
        var res = streamData.Length / 1048576.0;
        return res;
    }

    /// <summary>
    /// The get data size function.
    /// </summary>
    /// <param name="content">The data size in bytes.</param>
    /// <return>Result of the data size in megabytes.</return>
    internal static double BytesToMegabytes(long content)
    {
        // For example, 3145728 bytes gives 3.0.
        var res = content / 1048576.0;
        return res;
    }
}
