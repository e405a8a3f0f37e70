#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Options;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents document file within container.
    /// </summary>
    public sealed class ContainerItem
    {
        private readonly IContainerReader containerStream;
        private readonly string filePath;
        private FileType fileType;

        private string name;
        private string directory;
        private long size;
        private IEnumerable<MetadataItem> metadata;

        /// <summary>
        /// Builds an item from a separate name and directory, and both are required. FilePath is
        /// Directory combined with Name, with separators normalized. Metadata is copied into a
        /// read-only list, and null becomes an empty array.
        /// </summary>
        internal ContainerItem(IContainerReader containerStream, string name, string directory, long size, IEnumerable<MetadataItem> metadata)
        {
            if (containerStream == null)
                throw new ArgumentNullException("containerStream");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("File name is not specified.");
            if (string.IsNullOrEmpty(directory))
                throw new ArgumentException("Container directory is not specified.");

            this.containerStream = containerStream;
            Name = name;
            Directory = DocumentUtilities.NormalizeSeparators(directory);
            Size = size;
            Metadata = metadata == null ? new MetadataItem[0] : new List<MetadataItem>(metadata).AsReadOnly();

            this.filePath = DocumentUtilities.NormalizeSeparators(Path.Combine(Directory, Name));
            // Null means content-based detection has not run yet.
            this.fileType = null;
        }

        /// <summary>
        /// Builds an item from a full path. Name and Directory are split out of the normalized
        /// path.
        /// </summary>
        internal ContainerItem(IContainerReader containerStream, string filePath, long size, IEnumerable<MetadataItem> metadata)
        {
            if (containerStream == null)
                throw new ArgumentNullException("containerStream");
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException("File path is not specified.");

            this.containerStream = containerStream;
            this.filePath = DocumentUtilities.NormalizeSeparators(filePath);

            Name = Path.GetFileName(this.filePath);
            Directory = DocumentUtilities.NormalizeSeparators(Path.GetDirectoryName(this.filePath));
            Size = size;
            Metadata = metadata == null ? new MetadataItem[0] : new List<MetadataItem>(metadata).AsReadOnly();
        }

        /// <summary>
        /// Gets document file name.
        /// </summary>
        /// <value>Document file name.</value>
        public string Name
        {
            get { return this.name; }
            private set { this.name = value; }
        }

        /// <summary>
        /// Gets container directory.
        /// </summary>
        /// <value>Container directory.</value>
        public string Directory
        {
            get { return directory; }
            private set { this.directory = value; }
        }

        /// <summary>
        /// Gets document file path.
        /// </summary>
        /// <value>Document file path.</value>
        public string FilePath
        {
            get { return this.filePath; }
        }

        /// <summary>
        /// Gets document size in bytes.
        /// </summary>
        /// <value>Document size in bytes.</value>
        public long Size
        {
            get { return this.size; }
            private set { this.size = value; }
        }

        /// <summary>
        /// Gets document metadata collection.
        /// </summary>
        /// <value>
        /// Document metadata collection.
        /// </value>
        public IEnumerable<MetadataItem> Metadata
        {
            get { return this.metadata; }
            private set { this.metadata = value; }
        }

        /// <summary>
        /// Returns document metadata value.
        /// </summary>
        /// <param name="name">Metadata name.</param>
        /// <returns>Metadata value.</returns>
        public string GetMetadataValue(string name)
        {
            // A null or empty name returns null without scanning.
            if (string.IsNullOrEmpty(name))
                return null;

            foreach (var item in Metadata)
            {
                // Names match case-sensitively, and the first match decides the result.
                if (!string.Equals(item.Name, name, StringComparison.Ordinal))
                    continue;

                var value = item.Value;
                // A null value on the first match ends the search, so later items with the same
                // name are ignored.
                if (value == null)
                    break;

                return value;
            }

            return null;
        }

        /// <summary>
        /// Opens document file stream.
        /// </summary>
        /// <returns>Document file stream.</returns>
        public Stream OpenStream()
        {
            // Every call opens a new stream, and the caller owns it.
            return this.containerStream.OpenItem(this);
        }

        /// <summary>
        /// Returns document parser instance for file within container.
        /// </summary>
        /// <returns>Document parser instance for file within container.</returns>
        public Parser OpenParser()
        {
            return OpenParser(null);
        }

        /// <summary>
        /// Returns document parser instance for file within container.
        /// </summary>
        /// <param name="loadOptions">Load options used to create document parser instance.</param>
        /// <returns>Document parser instance for file within container.</returns>
        public Parser OpenParser(LoadOptions loadOptions)
        {
            return OpenParser(loadOptions, null);
        }

        /// <summary>
        /// Returns document parser instance for file within container.
        /// </summary>
        /// <param name="loadOptions">Load options used to create document parser instance.</param>
        /// <param name="parserSettings">Parser settings to be applied for data processing</param>
        /// <returns>Document parser instance for file within container.</returns>
        public Parser OpenParser(LoadOptions loadOptions, ParserSettings parserSettings)
        {
            // On success the stream passes to the parser. On failure it is logged when a logger is
            // set, disposed here, and the exception is rethrown.
            Parser parser = null;
            Stream stream = this.containerStream.OpenItem(this);
            try
            {
                parser = new Parser(DocumentFactory2.OpenStream2(stream, new ConversionContext(loadOptions, this.containerStream.GetRoot(), parserSettings == null ? null : parserSettings.OcrConnector, parserSettings == null ? null : parserSettings.ExternalResourceHandler)), parserSettings);
            }
            catch (Exception exception)
            {
                if (parserSettings != null)
                {
                    if (parserSettings.Logger != null)
                        parserSettings.Logger.Error(exception.Message, exception);
                }

                if (stream != null)
                    stream.Dispose();

                throw;
            }
            return parser;
        }

        /// <summary>
        /// Detect document type based on the detection mode.
        /// </summary>
        /// <param name="detectionMode">Detection mode</param>
        /// <returns>File type</returns>
        public FileType DetectFileType(FileTypeDetectionMode detectionMode)
        {
            var type = FileType.Unknown;

            // In Both mode the extension is tried first. Content is read only when the extension
            // gives Unknown.
            if (detectionMode == FileTypeDetectionMode.Extension || detectionMode == FileTypeDetectionMode.Both)
                type = FormatDetector.Instance.GetFileTypeByExtension(Name);

            if (detectionMode == FileTypeDetectionMode.Content || (detectionMode == FileTypeDetectionMode.Both && type == FileType.Unknown))
            {
                // The content result is cached per item. Extension lookups are not cached.
                if (this.fileType != null)
                    return this.fileType;
                type = DetectFromContent();
                this.fileType = type;
            }

            return type;
        }

        /// <summary>
        /// Opens its own stream and always disposes it. If the format detector returns Unknown, the
        /// stream is rewound and passed to a second detector.
        /// </summary>
        private FileType DetectFromContent()
        {
            var type = FileType.Unknown;

            var stream = this.containerStream.OpenItem(this);
            try
            {
                var fileType = FormatDetector.Instance.GetFileInfo(stream, null).FileType;
                if (fileType != FileType.Unknown)
                    return fileType;

                stream.Position = 0;
                type = DocumentUtilities.GetFileType(stream);
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }

            return type;
        }
    }
}
