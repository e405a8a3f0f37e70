// Tells the format of a word-processing file from its content (zip parts, compound-file streams via OpenMcdf, leading bytes).
namespace ZenbeMex
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;
    using OpenMcdf;

    public static class FileFormatUtil
    {
        public static FileFormatInfo DetectFileFormat(string fileName)
        {
            return Detect(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// The save format that a file extension (".pdf" or "pdf") names; Unknown for others.
        /// </summary>
        public static SaveFormat ExtensionToSaveFormat(string extension)
        {
            switch ((extension ?? "").TrimStart('.').ToLowerInvariant())
            {
                case "doc": return SaveFormat.Doc;
                case "docx": return SaveFormat.Docx;
                case "rtf": return SaveFormat.Rtf;
                case "odt": return SaveFormat.Odt;
                case "htm":
                case "html": return SaveFormat.Html;
                case "txt": return SaveFormat.Text;
                case "pdf": return SaveFormat.Pdf;
                case "png": return SaveFormat.Png;
                case "jpg":
                case "jpeg": return SaveFormat.Jpeg;
                default: return SaveFormat.Unknown;
            }
        }

        internal static FileFormatInfo Detect(byte[] bytes)
        {
            if (bytes.Length >= 4 && bytes[0] == 'P' && bytes[1] == 'K' && bytes[2] == 3 && bytes[3] == 4)
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes, false), ZipArchiveMode.Read))
                {
                    if (zip.GetEntry("word/document.xml") != null)
                        return new FileFormatInfo(LoadFormat.Docx, false);
                    ZipArchiveEntry mimetype = zip.GetEntry("mimetype");
                    if (mimetype != null)
                        using (StreamReader reader = new StreamReader(mimetype.Open()))
                            if (reader.ReadToEnd().Trim() == "application/vnd.oasis.opendocument.text")
                                return new FileFormatInfo(LoadFormat.Odt, false);
                }
                return new FileFormatInfo(LoadFormat.Unknown, false);
            }
            if (bytes.Length >= 8 && BitConverter.ToUInt64(bytes, 0) == 0xE11AB1A1E011CFD0)
            {
                using (RootStorage root = RootStorage.Open(new MemoryStream(bytes, false), StorageModeFlags.None))
                {
                    // A password-protected .docx is a compound file holding the encrypted package.
                    if (root.ContainsEntry("EncryptedPackage"))
                        return new FileFormatInfo(LoadFormat.Docx, true);
                    CfbStream word;
                    if (!root.TryOpenStream("WordDocument", out word))
                        return new FileFormatInfo(LoadFormat.Unknown, false);
                    using (word)
                    {
                        // The file information block's flags word: bit 8 is fEncrypted.
                        byte[] fib = new byte[12];
                        bool encrypted = word.Read(fib, 0, 12) == 12 && (BitConverter.ToUInt16(fib, 10) & 0x0100) != 0;
                        return new FileFormatInfo(LoadFormat.Doc, encrypted);
                    }
                }
            }

            string head = Encoding.UTF8.GetString(bytes, 0, Math.Min(bytes.Length, 4096)).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            if (head.StartsWith("{\\rtf", StringComparison.Ordinal))
                return new FileFormatInfo(LoadFormat.Rtf, false);
            if (head.StartsWith("%PDF", StringComparison.Ordinal) || Array.IndexOf(bytes, (byte)0, 0, Math.Min(bytes.Length, 4096)) >= 0)
                return new FileFormatInfo(LoadFormat.Unknown, false);
            string lower = head.ToLowerInvariant();
            if (lower.Contains("mime-version:") && lower.Contains("multipart/related"))
                return new FileFormatInfo(LoadFormat.Mhtml, false);
            if (lower.StartsWith("<!doctype html", StringComparison.Ordinal) || lower.Contains("<html"))
                return new FileFormatInfo(LoadFormat.Html, false);
            return new FileFormatInfo(LoadFormat.Text, false);
        }
    }

    public class FileFormatInfo
    {
        internal FileFormatInfo(LoadFormat loadFormat, bool isEncrypted)
        {
            LoadFormat = loadFormat;
            IsEncrypted = isEncrypted;
        }

        internal LoadFormat LoadFormat { get; private set; }

        public bool IsEncrypted { get; private set; }
    }
}
