// Stand-in for the dtSearch engine's FileConverter (absent): turns a file or a text into UTF-8 text, HTML or RTF, handing RTF to RtfPipe, PDF to poppler's pdftotext and other documents to LibreOffice.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace dtSearch.Engine
{
    public enum OutputFormats
    {
        itUTF8,
        itHTML,
        itRTF
    }

    public class FileConverter : IDisposable
    {
        public string InputFile { get; set; }

        public string InputText { get; set; }

        public OutputFormats OutputFormat { get; set; }

        public bool OutputToString { get; set; }

        /// <summary>
        /// Cuts OutputString to this many characters; 0 leaves it whole.
        /// </summary>
        public int OutputStringMaxSize { get; set; }

        public string OutputString { get; private set; } = "";

        /// <summary>
        /// InputText wins over InputFile; with neither set the output is empty.
        /// </summary>
        public void Execute()
        {
            string source = InputText ?? (string.IsNullOrEmpty(InputFile) ? "" : ReadInput(InputFile));
            bool isRtf = source.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal);
            bool isHtml = !isRtf && source.IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0;
            string result;
            switch (OutputFormat)
            {
                case OutputFormats.itRTF:
                    result = isRtf ? source : TextToRtf(isHtml ? HtmlToText(source) : source);
                    break;
                case OutputFormats.itHTML:
                    result = isHtml ? source : "<html><head><meta charset=\"utf-8\"></head>\r\n<body>"
                        + (isRtf ? RtfPipe.Rtf.ToHtml(source) : TextToHtml(source)) + "</body></html>";
                    break;
                default:
                    result = isRtf ? HtmlToText(RtfPipe.Rtf.ToHtml(source)) : isHtml ? HtmlToText(source) : source;
                    break;
            }
            if (OutputToString)
            {
                OutputString = OutputStringMaxSize > 0 && result.Length > OutputStringMaxSize ? result.Substring(0, OutputStringMaxSize) : result;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Text, RTF and HTML files are read as they are; a PDF goes through pdftotext; any other
        /// document is made a PDF by LibreOffice first.
        /// </summary>
        private static string ReadInput(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            if (data.Length >= 4 && Encoding.ASCII.GetString(data, 0, 4) == "%PDF")
            {
                return Run("pdftotext", "-enc UTF-8 \"" + path + "\" -");
            }
            bool utf16 = data.Length >= 2 && (data[0] == 0xFF && data[1] == 0xFE || data[0] == 0xFE && data[1] == 0xFF);
            if (utf16 || Array.IndexOf(data, (byte)0, 0, Math.Min(data.Length, 8000)) < 0)
            {
                using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
            string folder = Path.Combine(Path.GetTempPath(), "dtsearch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Run("soffice", "-env:UserInstallation=file://" + folder + "/profile --headless --convert-to pdf --outdir \"" + folder + "\" \"" + path + "\"");
                string pdf = Path.Combine(folder, Path.GetFileNameWithoutExtension(path) + ".pdf");
                if (!File.Exists(pdf))
                {
                    throw new IOException("Cannot convert " + path);
                }
                return Run("pdftotext", "-enc UTF-8 \"" + pdf + "\" -");
            }
            finally
            {
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        private static string Run(string program, string arguments)
        {
            var info = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new IOException(program + " exited with " + process.ExitCode);
                }
                return output;
            }
        }

        private static string HtmlToText(string html)
        {
            html = Regex.Replace(html, @"<(script|style|head)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<br\b[^>]*>|</(p|div|tr|li|h[1-6])\s*>", "\r\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
        }

        private static string TextToHtml(string text)
        {
            return "<div>" + WebUtility.HtmlEncode(text).Replace("\r\n", "\n").Replace("\n", "<br>\r\n") + "</div>";
        }

        private static string TextToRtf(string text)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20 ");
            foreach (char ch in text.Replace("\r\n", "\n"))
            {
                if (ch == '\\' || ch == '{' || ch == '}') rtf.Append('\\').Append(ch);
                else if (ch == '\n') rtf.Append("\\par\r\n");
                else if (ch == '\t') rtf.Append("\\tab ");
                else if (ch > 127) rtf.Append("\\u").Append((short)ch).Append('?');
                else rtf.Append(ch);
            }
            return rtf.Append('}').ToString();
        }
    }
}
