// Stand-in helpers for PowerPoint's rendering: LibreOffice headless and poppler-utils do the file conversions and slide pictures.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class Tools
    {
        /// <summary>Windows paths from the callers, with backslashes, name files here with slashes.</summary>
        internal static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        /// <summary>Converts a file with LibreOffice into outDir (a private profile each call) and returns the new file.</summary>
        internal static string Convert(string file, string format, string outDir)
        {
            string profile = Path.Combine(Path.GetTempPath(), "soffice-" + Guid.NewGuid().ToString("N"));
            try
            {
                Run("soffice", "-env:UserInstallation=file://" + profile + " --headless --convert-to " + Quote(format) + " --outdir " + Quote(outDir) + " " + Quote(file));
            }
            finally
            {
                if (Directory.Exists(profile))
                {
                    Directory.Delete(profile, true);
                }
            }
            string result = Path.Combine(outDir, Path.GetFileNameWithoutExtension(file) + "." + format.Split(':')[0]);
            if (!File.Exists(result))
            {
                throw new IOException("The file could not be converted: " + file);
            }
            return result;
        }

        /// <summary>Renders one PDF page as a JPEG or PNG picture at 96 dpi, or at width x height pixels.</summary>
        internal static void Picture(string pdf, int page, string file, string filter, int width, int height)
        {
            string kind = filter.ToLowerInvariant();
            if (kind != "jpg" && kind != "jpeg" && kind != "png")
            {
                throw new ArgumentException("The picture format is not supported: " + filter, nameof(filter));
            }
            string prefix = Path.Combine(Path.GetDirectoryName(pdf), "page" + page);
            string size = width > 0 && height > 0 ? " -scale-to-x " + width + " -scale-to-y " + height : " -r 96";
            Run("pdftoppm", "-f " + page + " -l " + page + " -singlefile" + size + (kind == "png" ? " -png " : " -jpeg ") + Quote(pdf) + " " + Quote(prefix));
            string picture = prefix + (kind == "png" ? ".png" : ".jpg");
            File.Copy(picture, file, true);
            File.Delete(picture);
        }

        internal static string ImageType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".bmp": return "image/bmp";
                case ".emf": return "image/x-emf";
                case ".wmf": return "image/x-wmf";
                case ".wdp": return "image/vnd.ms-photo";
                default: throw new ArgumentException("The picture format is not supported: " + file);
            }
        }

        internal static string MediaType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".mp4": return "video/mp4";
                case ".avi": return "video/x-msvideo";
                case ".wmv": return "video/x-ms-wmv";
                case ".mov": return "video/quicktime";
                case ".wav": return "audio/wav";
                default: throw new ArgumentException("The media format is not supported: " + file);
            }
        }

        static string Run(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new IOException(program + " failed (" + process.ExitCode + "): " + error.Result);
                }
                return output;
            }
        }

        static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }
    }
}
