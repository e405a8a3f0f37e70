using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace EnterpriseApplications.Tests.Shared
{
    /// <summary>
    /// What the tests make their input documents with and read the programs' results with: LibreOffice headless and
    /// poppler-utils (both installed by .ci/run), pictures drawn with System.Drawing, and a program's own Main.
    /// </summary>
    public static class Tools
    {
        // One LibreOffice profile serves the whole run (the conversions run one after another); it goes when the run ends.
        private static readonly string Profile = Path.Combine(Path.GetTempPath(), "tests-soffice-" + Process.GetCurrentProcess().Id);

        static Tools()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                try { Directory.Delete(Profile, true); } catch (IOException) { }
            };
        }

        /// <summary>
        /// Sets %TEMP%, which Windows always sets, where the DorroNix engine keeps its temporary files.
        /// </summary>
        public static void SetTemp()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TEMP")))
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath().TrimEnd('/'));
        }

        /// <summary>
        /// Runs a program to its end and gives what it wrote to its standard output.
        /// </summary>
        public static string Run(string file, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(psi))
            {
                Task<string> errors = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                errors.Wait();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// A program's Main run in this process, as its user starts it; a Main without a result gives 0.
        /// </summary>
        public static int Main(string assembly, params string[] args)
        {
            return (int?)Assembly.Load(assembly).EntryPoint.Invoke(null, new object[] { args }) ?? 0;
        }

        /// <summary>
        /// The source converted by LibreOffice (soffice --convert-to format, which may name a filter and its options),
        /// into outDir or beside the source; gives the path it makes.
        /// </summary>
        public static string Soffice(string source, string format, string outDir = null, string inFilter = null)
        {
            outDir = outDir ?? Path.GetDirectoryName(source);
            Run("soffice", "-env:UserInstallation=" + new Uri(Profile).AbsoluteUri + " --headless --norestore " + (inFilter == null ? "" : "--infilter=" + inFilter + " ") +
                "--convert-to " + format + " --outdir \"" + outDir + "\" \"" + source + "\"");
            return Path.Combine(outDir, Path.GetFileNameWithoutExtension(source) + "." + format.Split(':')[0]);
        }

        /// <summary>
        /// A PDF of an HTML page that opens only with the password.
        /// </summary>
        public static void EncryptedPdf(string html, string password, string dest)
        {
            string options = "{\"EncryptFile\":{\"type\":\"boolean\",\"value\":\"true\"},\"DocumentOpenPassword\":{\"type\":\"string\",\"value\":\"" + password + "\"}}";
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(dest), "encrypt-" + Guid.NewGuid().ToString("N"))).FullName;
            File.Move(Soffice(html, "pdf:writer_web_pdf_Export:" + options.Replace("\"", "\\\""), dir), dest);
            Directory.Delete(dir);
        }

        /// <summary>
        /// A presentation of the given texts, one slide each: LibreOffice lays them out as PDF pages and imports the
        /// pages as slides. The deck is dir/deck.format.
        /// </summary>
        public static string Deck(string dir, string format, params string[] slides)
        {
            string text = Path.Combine(dir, "deck.txt");
            File.WriteAllText(text, string.Join("\f", slides));
            string pdf = Soffice(text, "pdf");
            string deck = Soffice(pdf, format, null, "impress_pdf_import");
            File.Delete(pdf);
            return deck;
        }

        /// <summary>
        /// A PNG picture of one colour.
        /// </summary>
        public static string Picture(string path, int width, int height, Color color)
        {
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(color);
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// pdfinfo's answer, with each page's size and rotation; a password is given as the user password.
        /// </summary>
        public static string PdfInfo(string pdf, string password = null)
        {
            return Run("pdfinfo", (password == null ? "" : "-upw " + password + " ") + "-f 1 -l 99 \"" + pdf + "\"");
        }

        /// <summary>
        /// pdfinfo's page count, -1 when it cannot open the file.
        /// </summary>
        public static int PdfPages(string pdf, string password = null)
        {
            Match m = Regex.Match(PdfInfo(pdf, password), @"^Pages:\s+(\d+)", RegexOptions.Multiline);
            return m.Success ? int.Parse(m.Groups[1].Value) : -1;
        }

        /// <summary>
        /// The text of one page (1-based), or of every page when page is 0.
        /// </summary>
        public static string PdfText(string pdf, int page = 0)
        {
            return Run("pdftotext", (page > 0 ? "-f " + page + " -l " + page + " " : "") + "\"" + pdf + "\" -");
        }

        /// <summary>
        /// The number of images on each page (1-based index; [0] unused).
        /// </summary>
        public static int[] PdfImages(string pdf)
        {
            int[] counts = new int[PdfPages(pdf) + 1];
            foreach (string line in Run("pdfimages", "-list \"" + pdf + "\"").Split('\n'))
            {
                string[] cols = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (cols.Length > 2 && cols[2] == "image" && int.TryParse(cols[0], out int page))
                    counts[page]++;
            }
            return counts;
        }

        /// <summary>
        /// The number of pixels of one page (1-based), drawn at 36 dpi, that match.
        /// </summary>
        public static int Pixels(string pdf, int page, Func<Color, bool> match)
        {
            string prefix = Path.Combine(Path.GetDirectoryName(pdf), Path.GetFileNameWithoutExtension(pdf) + "-page" + page);
            Run("pdftoppm", "-r 36 -png -singlefile -f " + page + " -l " + page + " \"" + pdf + "\" \"" + prefix + "\"");
            using (Bitmap bmp = new Bitmap(prefix + ".png"))
                return Pixels(bmp, match);
        }

        public static int Pixels(Bitmap bmp, Func<Color, bool> match)
        {
            int count = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (match(bmp.GetPixel(x, y)))
                        count++;
            return count;
        }
    }
}
