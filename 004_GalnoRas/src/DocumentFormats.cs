/*
 * Maps file names to document kinds by extension and provides helpers that load, copy, serialize
 * or read streams. CompareFormats and DetectDocumentPair both rely on DetectFormat, which rebuilds
 * its extension table on every call, while IsCodeFile keeps its own similar list. Every member is
 * static and keeps only locals, so the members share no state.
 */
using System.IO;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Common.Exceptions;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;

internal static class DocumentFormats
{
    /// <summary>
    /// Both names are reduced to the text after their last dot and lower-cased. The same kind is
    /// returned, an image paired with a known non-image gives Different, and any other pair throws.
    /// For example "a.png" with "b.docx" gives Different, "a.docx" with "b.pdf" throws
    /// FileFormatException, and "a.pelvilia" with "b.pelvilia" throws UnsupportedFileFormatException.
    /// </summary>
    internal static DocumentKind CompareFormats(string first, string second)
    {
        string[] firstParts = first.Split('.');
        string[] secondParts = second.Split('.');
        string firstExtension = firstParts[firstParts.Length - 1].ToLowerInvariant();
        string secondExtension = secondParts[secondParts.Length - 1].ToLowerInvariant();
        // Mirrors the Imaging entry in DetectFormat; the Different rule below only matches
        // detection while the two lists stay equal.
        var imageExtensions = new List<string> { "djvu", "dcm", "dicom", "dxf", "dwg", "dwt", "bmp", "jpg", "png" };

        DocumentKind result;
        // Two unknown names are equal here too, since both are Undefined, so they skip the else
        // branch and reach the throw after this block.
        if (DetectFormat(first) == DetectFormat(second))
        {
            result = DetectFormat(first);
        }
        else if ((imageExtensions.Contains(firstExtension) && !imageExtensions.Contains(secondExtension) && DetectFormat(second) != DocumentKind.Undefined)
                 || (!imageExtensions.Contains(firstExtension) && imageExtensions.Contains(secondExtension) && DetectFormat(first) != DocumentKind.Undefined))
        {
            // Reached when exactly one side is an image and the other has a known kind, e.g.
            // "scan.jpg" with "notes.txt"; an image paired with an unknown name such as "a.png"
            // with "b.zzz" falls through to the throws instead.
            result = DocumentKind.Different;
        }
        else
        {
            // Both kinds are known but differ and no image pairing applies, e.g. a Words file with
            // a Pdf file.
            if (DetectFormat(first) != DocumentKind.Undefined && DetectFormat(second) != DocumentKind.Undefined)
            {
                throw new FileFormatException(DetectFormat(first).ToString(), DetectFormat(second).ToString());
            }
            // When only one side is unknown, the exception names that argument.
            if (DetectFormat(first) == DocumentKind.Undefined && DetectFormat(second) != DocumentKind.Undefined)
            {
                throw new UnsupportedFileFormatException(first);
            }
            if (DetectFormat(first) != DocumentKind.Undefined && DetectFormat(second) == DocumentKind.Undefined)
            {
                throw new UnsupportedFileFormatException(second);
            }
            throw new UnsupportedFileFormatException();
        }

        if (result == DocumentKind.Undefined)
        {
            throw new UnsupportedFileFormatException();
        }
        return result;
    }

    public static DocumentKind DetectFormat(string fileName)
    {
        var syncRoot = new object();
        lock (syncRoot)
        {
            string[] parts = fileName.Split('.');
            // Lower-casing makes matching case-insensitive, so "Report.PDF" yields "pdf" and the
            // Pdf kind.
            string extension = parts[parts.Length - 1].ToLowerInvariant();
            // The last two segments are joined so that two-part extensions can match, e.g.
            // "bundle.js.map" gives "map", which matches nothing, and "js.map", which matches
            // Text; a name with no dot such as "README" has no compound and is matched on "readme"
            // alone.
            string compoundExtension = parts.Length > 1 ? (parts[parts.Length - 2] + "." + parts[parts.Length - 1]).ToLowerInvariant() : null;
            var formats = new Dictionary<List<string>, DocumentKind>();
            DocumentKind kind = DocumentKind.Undefined;

            // The lists serve only as entries to enumerate and are never looked up by key.
            formats.Add(new List<string> { "doc", "docm", "docx", "dot", "dotm", "dotx", "rtf", "odt", "ott", "mobi" }, DocumentKind.Words);
            formats.Add(new List<string>
            {
                "txt", "as", "as3", "asm", "bat", "cmd", "c", "cpp", "cc", "cxx", "h", "hh", "hxx", "hpp", "cmake",
                "cs", "csx", "cake", "diff", "patch", "rej", "groovy", "gvy", "gradle", "haml", "js", "es6", "mjs",
                "pac", "json", "bowerrc", "jshintrc", "jscsrc", "webmanifest", "js.map", "har", "java", "less", "log",
                "make", "mk", "md", "mkd", "mdwn", "mdown", "markdown", "markdn", "mdtxt", "mdtext", "ml", "mli", "mm",
                "m", "php", "php4", "php5", "phtml", "ctp", "pl", "pm", "pod", "t", "psgi", "p6", "pl6", "pm6", "nqp",
                "properties", "cfg", "conf", "directory", "py", "rpy", "pyw", "cpy", "gyp", "gypi", "pyi", "ipy", "rst",
                "rb", "erb", "rjs", "gemspec", "ru", "podspec", "rbi", "rake", "sass", "scss", "scala", "sbt", "sc",
                "sh", "bash", "bashrc", "ebuild", "install", "profile", "sql", "dsql", "vim", "yaml", "yml", "xml"
            }, DocumentKind.Text);
            formats.Add(new List<string> { "xls", "xlsx", "xlsb", "csv", "ods", "xls2003", "xlsm" }, DocumentKind.Cells);
            formats.Add(new List<string> { "ppt", "pps", "pptx", "ppsx", "odp", "otp", "potm", "ppsm", "pptm" }, DocumentKind.Slides);
            formats.Add(new List<string> { "pdf" }, DocumentKind.Pdf);
            formats.Add(new List<string> { "djvu", "dcm", "dicom", "dxf", "dwg", "dwt", "bmp", "jpg", "png" }, DocumentKind.Imaging);
            formats.Add(new List<string> { "eml", "emlx", "mhtml", "msg", "mht" }, DocumentKind.Email);
            formats.Add(new List<string> { "one" }, DocumentKind.Note);
            formats.Add(new List<string> { "html" }, DocumentKind.Html2);
            formats.Add(new List<string> { "vsd", "vss", "vst", "vdx", "vsdx" }, DocumentKind.Diagram);
            formats.Add(new List<string> { "svg" }, DocumentKind.Svg);

            // The loop keeps scanning after a hit, so if two lists matched, the one enumerated
            // later would win; when nothing matches, the result stays Undefined.
            foreach (KeyValuePair<List<string>, DocumentKind> pair in formats)
            {
                if (pair.Key.Contains(extension) || (compoundExtension != null && pair.Key.Contains(compoundExtension)))
                {
                    kind = pair.Value;
                }
            }
            return kind;
        }
    }

    internal static Stream OpenFileAsMemory(string path)
    {
        var syncRoot = new object();
        lock (syncRoot)
        {
            // The whole file is read into one buffer sized by its length and copied into a new
            // MemoryStream, so the file is closed before returning and the caller owns the
            // returned stream.
            var memory = new MemoryStream();
            using (var file = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[file.Length];
                file.Read(buffer, 0, buffer.Length);
                memory.Write(buffer, 0, (int)file.Length);
                file.Close();
            }
            // Rewound so callers read from the first byte instead of the end position left by
            // Write.
            memory.Position = 0L;
            return memory;
        }
    }

    internal static List<DocumentKind> DetectDocumentPair(Document first, Document second)
    {
        var detector = new FileFormatDetector();
        // Each document's stream is detected twice and both format names go through
        // CompareFormats, so a name ending in a listed extension gives that kind and a mismatch or
        // an unknown name throws; the list holds the first document's kind at index 0 and the
        // second's at index 1.
        DocumentFormat2 format = detector.Detect(new StreamSource(first.Stream));
        string firstName = format.ToString();
        format = detector.Detect(new StreamSource(first.Stream));
        DocumentKind firstKind = CompareFormats(firstName, format.ToString());

        format = detector.Detect(new StreamSource(second.Stream));
        string secondName = format.ToString();
        format = detector.Detect(new StreamSource(second.Stream));
        DocumentKind secondKind = CompareFormats(secondName, format.ToString());

        var kinds = new List<DocumentKind>(2);
        kinds.Add(firstKind);
        kinds.Add(secondKind);
        return kinds;
    }

    public static MemoryStream CopyStreamBuffered(Stream source, int bufferSize)
    {
        var result = new MemoryStream();
        if (bufferSize < 1)
        {
            bufferSize = 81920;
        }
        byte[] buffer = new byte[bufferSize];
        int total = 0;
        // The source is rewound first, so it must support seeking, and bytes before its current
        // position are included in the copy.
        source.Position = 0L;
        int read;
        while ((read = source.Read(buffer, total, buffer.Length - total)) > 0)
        {
            total += read;
            // When the buffer is full, one more byte is probed: end of stream stops the loop,
            // otherwise the buffer doubles and keeps that byte. E.g. size 0 with a 100000-byte
            // source: 81920 bytes fill the buffer, byte 81921 is probed, the buffer grows to
            // 163840, and reading continues until all 100000 bytes are in.
            if (total == buffer.Length)
            {
                int next = source.ReadByte();
                if (next == -1)
                {
                    break;
                }
                byte[] larger = new byte[buffer.Length * 2];
                Array.Copy(buffer, larger, buffer.Length);
                larger[total] = (byte)next;
                buffer = larger;
                total++;
            }
        }
        // Only the filled part is written, and the result is rewound for reading.
        result.Write(buffer, 0, total);
        result.Position = 0L;
        return result;
    }

    public static void CopyStream(Stream source, Stream destination)
    {
        byte[] buffer = new byte[16384];
        int read;
        // Copies from the current positions of both streams without resetting them; the last Write
        // gets a count of zero, which writes nothing.
        do
        {
            read = source.Read(buffer, 0, buffer.Length);
            destination.Write(buffer, 0, read);
        }
        while (read > 0);
    }

    internal static bool IsCodeFile(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return false;
        }
        var codeExtensions = new List<string>
        {
            "as", "as3", "asm", "bat", "cmd", "c", "cpp", "cc", "cxx", "h", "hh", "hxx", "hpp", "cmake",
            "cs", "csx", "cake", "diff", "patch", "rej", "groovy", "gvy", "gradle", "haml", "js", "es6", "mjs",
            "pac", "json", "bowerrc", "jshintrc", "jscsrc", "webmanifest", "js.map", "har", "java", "less", "log",
            "make", "mk", "md", "mkd", "mdwn", "mdown", "markdown", "markdn", "mdtxt", "mdtext", "ml", "mli", "mm",
            "m", "php", "php4", "php5", "phtml", "ctp", "pl", "pm", "pod", "t", "psgi", "p6", "pl6", "pm6", "nqp",
            "properties", "cfg", "conf", "directory", "py", "rpy", "pyw", "cpy", "gyp", "gypi", "pyi", "ipy", "rst",
            "rb", "erb", "rjs", "gemspec", "ru", "podspec", "rbi", "rake", "sass", "scss", "scala", "sbt", "sc",
            "sh", "bash", "bashrc", "ebuild", "sql", "dsql", "vim", "yaml", "yml"
        };
        // txt and html join the code list here, and only the text after the last dot is compared,
        // so "data.xml" gives false even though DetectFormat calls it Text.
        var extensions = new List<string> { "txt", "html" };
        extensions.AddRange(codeExtensions);
        string[] parts = fileName.Split('.');
        string extension = parts[parts.Length - 1].ToLowerInvariant();
        return extensions.Contains(extension);
    }

    internal static byte[] SerializeToBytes(object value)
    {
        if (value == null)
        {
            return null;
        }
        // The whole object graph is serialized and a copy of the stream's bytes is returned; null
        // input returns null rather than an empty array.
        var formatter = new BinaryFormatter();
        var stream = new MemoryStream();
        formatter.Serialize(stream, value);
        return stream.ToArray();
    }

    internal static string ReadAsciiText(Stream stream)
    {
        // Only a MemoryStream is read, and any other stream type gives an empty string. ToArray
        // takes every byte regardless of Position, and ASCII decoding turns bytes above 127 into
        // "?".
        var memory = stream as MemoryStream;
        if (memory == null)
        {
            return string.Empty;
        }
        return Encoding.ASCII.GetString(memory.ToArray());
    }
}
