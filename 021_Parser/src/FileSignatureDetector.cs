using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GalnoRas.Parser.Options;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

/// <summary>
/// Represents a file type registry.
/// </summary>
internal abstract partial class FileSignatureDetector
{
    #region Fields

    /// <summary>
    /// The unknown file info.
    /// </summary>
    public static readonly FileInfo UnknownFileInfo = new FileInfo(FileType.Unknown, 0, false);

    /// <summary>
    /// The registry by type name.
    /// </summary>
    protected readonly Dictionary<string, FileType> FileTypesByName;

    /// <summary>
    /// The registry by extension.
    /// </summary>
    protected readonly Dictionary<string, FileType> FileTypesByExtension;

    /// <summary>
    /// The registrations.
    /// </summary>
    protected readonly List<SignatureEntry> SignatureEntries;

    #endregion

    #region <<Constructors>>

    /// <summary>
    /// Initializes a new instance of the <see cref="FileSignatureDetector"/> class.
    /// </summary>
    protected FileSignatureDetector()
    {
        // Keys are stored upper-cased, so lookups in GetFileTypeByName and GetFileTypeByExtension
        // must upper-case their input the same way.
        FileTypesByName = new Dictionary<string, FileType>();
        FileTypesByExtension = new Dictionary<string, FileType>();
        SignatureEntries = new List<SignatureEntry>();
    }

    #endregion

    #region <<Methods>>

    /// <summary>
    /// Determines the type of the target file from input stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="loadOptions">The load options.</param>
    public abstract FileInfo GetFileInfo(Stream stream, LoadOptions loadOptions);

    /// <summary>
    /// Determines the type of the target file from input type name.
    /// </summary>
    /// <param name="name">The name.</param>
    public virtual FileType GetFileTypeByName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(ResourceStrings.GetString(844077926));
        }

        // Upper-casing with the invariant culture makes the lookup case-insensitive and
        // independent of the current culture.
        var nameUpper = name.ToUpperInvariant();
        if (!FileTypesByName.ContainsKey(nameUpper))
        {
            return FileType.Unknown;
        }

        return FileTypesByName[nameUpper];
    }

    /// <summary>
    /// Determines the type of the target file from input path.
    /// </summary>
    /// <param name="path">The path.</param>
    public virtual FileType GetFileTypeByExtension(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            throw new ArgumentException(ResourceStrings.GetString(844077931));
        }

        // Path.GetExtension keeps the leading dot, so extension keys must include it; a path with
        // no extension yields an empty key.
        var extensionUpper = Path.GetExtension(path).ToUpperInvariant();
        if (!FileTypesByExtension.ContainsKey(extensionUpper))
        {
            return FileType.Unknown;
        }

        return FileTypesByExtension[extensionUpper];
    }

    /// <summary>
    /// Determines the type of the target file from input stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected virtual FileType DetectFileType(Stream stream)
    {
        // Entries are tried in list order and the first match wins, so a longer or more specific
        // signature must be registered before a shorter one that shares its prefix.
        SignatureEntry fileMask;
        byte[] dataChunk;
        foreach (var fileType in SignatureEntries)
        {
            fileMask = fileType;

            var dataChunkPrevious = new byte[fileMask.Signature.Length];
            dataChunk = dataChunkPrevious;

            // The stream must be seekable, because every entry rewinds to its own offset; the
            // position is left wherever the last read stopped.
            stream.Position = fileMask.Offset;
            // A short read means the file ends before the signature, so this entry cannot match
            // and the next one is tried.
            if (stream.Read(dataChunk, 0, fileMask.Signature.Length) != fileMask.Signature.Length)
            {
                continue;
            }

            if (MatchesSignature(fileMask.Signature, dataChunk))
            {
                return fileMask.FileType;
            }
        }

        return FileType.Unknown;
    }

    /// <summary>
    /// Determines whether mask is mathing the specified buffer.
    /// </summary>
    /// <param name="mask">The mask.</param>
    /// <param name="buffer">The file buffer.</param>
    /// <returns>
    ///   <c>true</c> if mask is mathing the specified buffer; otherwise, <c>false</c>.
    /// </returns>
    protected static bool MatchesSignature(byte[] mask, byte[] buffer)
    {
        // A buffer shorter than the mask can never match; a longer buffer is compared only over
        // the mask's length.
        if (mask.Length > buffer.Length)
        {
            return false;
        }

        for (var i = 0; i < mask.Length; i++)
        {
            if (mask[i] != buffer[i])
            {
                return false;
            }
        }

        return true;
    }

    #endregion

    #region <<Nested Types>>

    /// <summary>
    /// Represents a file mask.
    /// </summary>
    protected sealed partial class SignatureEntry
    {
        #region Fields

        /// <summary>
        /// The file type.
        /// </summary>
        private FileType _fileType;

        /// <summary>
        /// The signature.
        /// </summary>
        private byte[] _signature;

        /// <summary>
        /// The offset.
        /// </summary>
        private int _offset;

        #endregion

        #region <<Constructors>>

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureEntry"/> class.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="signature">The signature.</param>
        /// <param name="offset">The offset.</param>
        public SignatureEntry(FileType fileType, byte[] signature, int offset)
        {
            // Offset is the byte position in the stream at which Signature must appear.
            FileType = fileType;
            Signature = signature;
            Offset = offset;
        }

        #endregion

    }

    #endregion
}
