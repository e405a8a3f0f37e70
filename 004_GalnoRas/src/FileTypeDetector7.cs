/*
 * Base for file type detectors that resolve a FileType from a MIME string, a file name's
 * extension, or fixed bytes at an offset in a stream. The three protected tables start empty in
 * this constructor and can only be reached by derived types. The MIME and extension lookups
 * upper-case their input before probing, so only upper-case keys can ever match. A miss returns
 * FileType.Unknown rather than throwing. Signature checks move the stream's position.
 */
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.IO;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

internal abstract partial class FileTypeDetector7
{
    /// <summary>
    /// Lookups upper-case the MIME first, so only entries with upper-invariant keys can be found.
    /// </summary>
    protected readonly Dictionary<string, FileType> mimeTypes;
    /// <summary>
    /// Keys need the leading dot and upper case, e.g. ".PDF", because lookups use Path.GetExtension
    /// and then ToUpperInvariant.
    /// </summary>
    protected readonly Dictionary<string, FileType> extensions;
    /// <summary>
    /// DetectBySignature checks these in list order, and the first matching entry decides the type.
    /// </summary>
    protected readonly List<FileTypeDetector7.Signature2> signatures;
    public static readonly FileInfo UnknownFileInfo = new FileInfo(FileType.Unknown, 0L, false);

    public abstract FileInfo Detect(Stream stream, LoadOptions loadOptions);

    protected FileTypeDetector7()
    {
        this.mimeTypes = new Dictionary<string, FileType>();
        this.extensions = new Dictionary<string, FileType>();
        this.signatures = new List<FileTypeDetector7.Signature2>();
    }

    /// <summary>
    /// Null or empty input throws ArgumentException, whose message is the parameter name. Otherwise
    /// the MIME is upper-cased with the invariant culture, so "application/pdf" and
    /// "APPLICATION/PDF" resolve alike.
    /// </summary>
    public virtual FileType GetFileTypeByMime(string mime)
    {
        if (string.IsNullOrEmpty(mime))
            throw new ArgumentException(nameof(mime));
        string key = mime.ToUpperInvariant();
        return !this.mimeTypes.ContainsKey(key) ? FileType.Unknown : this.mimeTypes[key];
    }

    public virtual FileType GetFileTypeByExtension(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
            throw new ArgumentException(nameof(fileName));
        // For "Report.docx" the key becomes ".DOCX".
        string key = Path.GetExtension(fileName).ToUpperInvariant();
        return !this.extensions.ContainsKey(key) ? FileType.Unknown : this.extensions[key];
    }

    /// <summary>
    /// Each signature seeks to its absolute offset and reads exactly its length, so the stream must
    /// be seekable. The position is left where the last read ended and is not restored. A short
    /// read near the end of the stream counts as no match.
    /// </summary>
    protected virtual FileType DetectBySignature(Stream stream)
    {
        foreach (FileTypeDetector7.Signature2 signature in this.signatures)
        {
            byte[] buffer = new byte[signature.GetBytes().Length];
            stream.Position = signature.GetOffset();
            if (stream.Read(buffer, 0, signature.GetBytes().Length) == signature.GetBytes().Length && FileTypeDetector7.MatchesSignature(signature.GetBytes(), buffer))
                return signature.GetFileType();
        }
        return FileType.Unknown;
    }

    /// <summary>
    /// Compares the signature as a prefix of data, byte by byte. Data longer than the signature is
    /// allowed; shorter data fails at once.
    /// </summary>
    protected static bool MatchesSignature(byte[] signature, byte[] data)
    {
        if (signature.Length > data.Length)
            return false;
        for (int index = 0; index < signature.Length; ++index)
        {
            if (signature[index] != data[index])
                return false;
        }
        return true;
    }

    protected sealed partial class Signature2
    {
        private FileType fileType;
        private byte[] bytes;
        private int offset;

        /// <summary>
        /// Holds the expected bytes, the absolute stream offset where they must appear, and the
        /// type reported on a match.
        /// </summary>
        public Signature2(FileType fileType, byte[] bytes, int offset)
        {
            this.SetFileType(fileType);
            this.SetBytes(bytes);
            this.SetOffset(offset);
        }
    }
}
