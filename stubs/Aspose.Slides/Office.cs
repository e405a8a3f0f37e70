// Stand-in helper: hands presentations on to LibreOffice headless (soffice) and PDF pages to poppler-utils (pdftoppm).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Aspose.Slides
{
    internal static class Office
    {
        /// <summary>
        /// A fresh folder under the system temp folder; the caller deletes it with DeleteFolder.
        /// </summary>
        internal static string NewTempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "slides-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static void DeleteFolder(string dir)
        {
            try
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        /// <summary>
        /// Converts input with `soffice --headless --convert-to format` (a private profile per call) and
        /// returns the converted file, which lies in the input's folder.
        /// </summary>
        internal static string Convert(string input, string format)
        {
            string dir = Path.GetDirectoryName(input);
            string profile = NewTempFolder();
            try
            {
                Run("soffice", string.Format("-env:UserInstallation={0} --headless --norestore --nologo --convert-to {1} --outdir {2} {3}",
                    new Uri(profile).AbsoluteUri, Quote(format), Quote(dir), Quote(input)));
            }
            finally
            {
                DeleteFolder(profile);
            }
            string output = Path.Combine(dir, Path.GetFileNameWithoutExtension(input) + "." + format.Split(':')[0]);
            if (!File.Exists(output))
                throw new InvalidOperationException("LibreOffice could not convert " + Path.GetFileName(input) + " to " + format.Split(':')[0] + ".");
            return output;
        }

        /// <summary>
        /// Renders one page (0-based) of a PDF to a PNG of the given size in pixels with pdftoppm.
        /// </summary>
        internal static string PdfPageToPng(string pdf, int pageIndex, int width, int height)
        {
            string prefix = Path.Combine(Path.GetDirectoryName(pdf), "page" + pageIndex);
            Run("pdftoppm", string.Format(CultureInfo.InvariantCulture, "-png -singlefile -f {0} -l {0} -scale-to-x {1} -scale-to-y {2} {3} {4}",
                pageIndex + 1, width, height, Quote(pdf), Quote(prefix)));
            if (!File.Exists(prefix + ".png"))
                throw new ArgumentOutOfRangeException("pageIndex", "The presentation has no slide " + (pageIndex + 1) + ".");
            return prefix + ".png";
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static void Run(string program, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
            };
            using (Process p = Process.Start(psi))
            {
                var stdout = p.StandardOutput.ReadToEndAsync();
                var stderr = p.StandardError.ReadToEndAsync();
                if (!p.WaitForExit(600000))
                {
                    try { p.Kill(); } catch (InvalidOperationException) { }
                    throw new TimeoutException(program + " did not finish in 600 s.");
                }
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException(program + " exited with " + p.ExitCode + ": " + (stdout.Result + stderr.Result).Trim());
            }
        }
    }
}
