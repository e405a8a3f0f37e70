// Hands documents on to LibreOffice headless (soffice) for loading and page layout, and PDF pages to poppler-utils (pdfinfo, pdftoppm).
namespace ZenbeMex
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;

    internal static class Office
    {
        /// <summary>
        /// A fresh folder under the system temp folder; the caller deletes it with DeleteFolder.
        /// </summary>
        internal static string NewTempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "zenbemex-" + Guid.NewGuid().ToString("N"));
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
        /// Converts bytes held in a file named fileName with `soffice --headless --convert-to format`
        /// (a private profile per call) and returns the converted bytes.
        /// </summary>
        internal static byte[] Convert(byte[] input, string fileName, string format, string inputFilter)
        {
            string dir = NewTempFolder();
            try
            {
                string path = Path.Combine(dir, fileName);
                File.WriteAllBytes(path, input);
                Run("soffice", string.Format("-env:UserInstallation={0} --headless --norestore --nologo {1}--convert-to {2} --outdir {3} {4}",
                    new Uri(Path.Combine(dir, "profile")).AbsoluteUri, inputFilter == null ? "" : "--infilter=" + Quote(inputFilter) + " ",
                    Quote(format), Quote(Path.Combine(dir, "out")), Quote(path)));
                string output = Path.Combine(dir, "out", Path.GetFileNameWithoutExtension(fileName) + "." + format.Split(':')[0]);
                if (!File.Exists(output))
                    throw new InvalidOperationException("LibreOffice could not convert the document to " + format.Split(':')[0] + ".");
                return File.ReadAllBytes(output);
            }
            finally
            {
                DeleteFolder(dir);
            }
        }

        internal static int PdfPageCount(byte[] pdf)
        {
            string dir = NewTempFolder();
            try
            {
                string path = Path.Combine(dir, "layout.pdf");
                File.WriteAllBytes(path, pdf);
                Match m = Regex.Match(Run("pdfinfo", Quote(path)), @"^Pages:\s+(\d+)", RegexOptions.Multiline);
                if (!m.Success)
                    throw new InvalidOperationException("pdfinfo could not read the page layout.");
                return int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            }
            finally
            {
                DeleteFolder(dir);
            }
        }

        /// <summary>
        /// One page (0-based) of a PDF as PNG or JPEG at the given resolution, rendered by pdftoppm.
        /// </summary>
        internal static byte[] PdfPageToImage(byte[] pdf, int pageIndex, bool jpeg, float resolution, int jpegQuality, bool antiAliasing)
        {
            string dir = NewTempFolder();
            try
            {
                string path = Path.Combine(dir, "layout.pdf");
                File.WriteAllBytes(path, pdf);
                string prefix = Path.Combine(dir, "page");
                Run("pdftoppm", string.Format(CultureInfo.InvariantCulture, "{0} -singlefile -f {1} -l {1} -r {2} -aa {3} -aaVector {3} {4} {5}",
                    jpeg ? "-jpeg -jpegopt quality=" + jpegQuality : "-png", pageIndex + 1, resolution,
                    antiAliasing ? "yes" : "no", Quote(path), Quote(prefix)));
                string image = prefix + (jpeg ? ".jpg" : ".png");
                if (!File.Exists(image))
                    throw new ArgumentOutOfRangeException("PageIndex", "The document has no page " + (pageIndex + 1) + ".");
                return File.ReadAllBytes(image);
            }
            finally
            {
                DeleteFolder(dir);
            }
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static string Run(string program, string arguments)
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
                return stdout.Result;
            }
        }
    }
}
