// Shared by the stand-ins: hands documents on to LibreOffice headless (soffice) and poppler-utils (pdfinfo, pdftocairo).
namespace StandIns
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;

    internal static class OfficeTools
    {
        /// <summary>
        /// Extra font folders for LibreOffice (its SAL_FONTPATH, folders joined by ';'); null keeps the system fonts alone.
        /// </summary>
        internal static string FontPath;

        /// <summary>
        /// A fresh folder under the system temp folder; the caller deletes it.
        /// </summary>
        internal static string NewTempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static void DeleteFolder(string dir)
        {
            try
            {
                if (dir != null && Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        /// <summary>
        /// Converts a file with `soffice --headless --convert-to`, using a private profile for the call.
        /// Returns the path of the converted file in outDir.
        /// </summary>
        internal static string Convert(string input, string format, string outDir)
        {
            string profile = NewTempFolder();
            try
            {
                string args = string.Format("-env:UserInstallation={0} --headless --norestore --nologo --convert-to {1} --outdir {2} {3}",
                    new Uri(profile).AbsoluteUri, Quote(format), Quote(outDir), Quote(input));
                string output = Run("soffice", args, 600000, FontPath);
                string ext = format.Split(':')[0];
                string result = Path.Combine(outDir, Path.GetFileNameWithoutExtension(input) + "." + ext);
                if (!File.Exists(result))
                    throw new InvalidOperationException("LibreOffice could not convert " + Path.GetFileName(input) + " to " + ext + ": " + output.Trim());
                return result;
            }
            finally
            {
                DeleteFolder(profile);
            }
        }

        /// <summary>
        /// The number of pages of a PDF file, read with pdfinfo.
        /// </summary>
        internal static int PdfPageCount(string pdf)
        {
            Match m = Regex.Match(Run("pdfinfo", Quote(pdf), 60000), @"^Pages:\s+(\d+)", RegexOptions.Multiline);
            if (!m.Success)
                throw new InvalidOperationException("pdfinfo could not read " + pdf);
            return int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Renders one page (0-based) of a PDF file to PNG or JPEG with pdftocairo and writes it to the stream.
        /// </summary>
        internal static void PdfPageToImage(string pdf, int pageIndex, bool jpeg, double dpi, int quality, bool transparent, Stream output)
        {
            string dir = NewTempFolder();
            try
            {
                string prefix = Path.Combine(dir, "page");
                string args = string.Format(CultureInfo.InvariantCulture, "{0} -singlefile -f {1} -l {1} -r {2} {3}{4}{5} {6}",
                    jpeg ? "-jpeg" : "-png", pageIndex + 1, dpi,
                    jpeg && quality > 0 ? "-jpegopt quality=" + Math.Min(quality, 100) + " " : "",
                    transparent && !jpeg ? "-transp " : "", Quote(pdf), Quote(prefix));
                string log = Run("pdftocairo", args, 300000);
                string file = prefix + (jpeg ? ".jpg" : ".png");
                if (!File.Exists(file))
                    throw new InvalidOperationException("pdftocairo could not render page " + (pageIndex + 1) + ": " + log.Trim());
                using (FileStream fs = File.OpenRead(file))
                    fs.CopyTo(output);
            }
            finally
            {
                DeleteFolder(dir);
            }
        }

        internal static string Quote(string s)
        {
            return "\"" + s.Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Runs a program, waits for it and returns what it printed; a non-zero exit is an error.
        /// </summary>
        internal static string Run(string program, string arguments, int timeoutMs, string fontPath = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
            };
            if (fontPath != null)
                psi.EnvironmentVariables["SAL_FONTPATH"] = fontPath;
            using (Process p = Process.Start(psi))
            {
                var stdout = p.StandardOutput.ReadToEndAsync();
                var stderr = p.StandardError.ReadToEndAsync();
                if (!p.WaitForExit(timeoutMs))
                {
                    try { p.Kill(); } catch (InvalidOperationException) { }
                    throw new TimeoutException(program + " did not finish in " + timeoutMs / 1000 + " s");
                }
                p.WaitForExit();
                string all = stdout.Result + stderr.Result;
                if (p.ExitCode != 0)
                    throw new InvalidOperationException(program + " exited with " + p.ExitCode + ": " + all.Trim());
                return all;
            }
        }
    }
}
