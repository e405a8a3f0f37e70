namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents item of a container.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class ContainerItem
	{
		/// <summary>
		/// Gets the name of the item.
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
		}

		private void SetName(string value)
		{
			m_name = value;
		}

		/// <summary>
		/// Gets a path of a directory.
		/// </summary>
		public string Directory
		{
			get
			{
				return m_directory;
			}
		}

		private void SetDirectory(string value)
		{
			m_directory = value;
		}

		/// <summary>
		/// Gets a path for the item; it can be partial and should not be interpreted as if it were a file name.
		/// </summary>
		public string FilePath
		{
			get
			{
				return m_filePath;
			}
		}

		/// <summary>
		/// Gets the size of the item.
		/// </summary>
		public long Size
		{
			get
			{
				return m_size;
			}
		}

		private void SetSize(long value)
		{
			m_size = value;
		}

		/// <summary>
		/// Gets metadata of the item.
		/// </summary>
		/// <remarks>
		/// If metadata is not extracted the list is empty.
		/// </remarks>
		public global::System.Collections.Generic.IEnumerable<global::GalnoRas.Parser.Data.MetadataItem> Metadata
		{
			get
			{
				return m_metadata;
			}
		}

		private void SetMetadata(global::System.Collections.Generic.IEnumerable<global::GalnoRas.Parser.Data.MetadataItem> value)
		{
			m_metadata = value;
		}

		/// <summary>
		/// Gets metadata value.
		/// </summary>
		/// <param name="name">The name of metadata item which value to get.</param>
		public string GetMetadataValue(string name)
		{
			// A null or empty name returns null rather than throwing. The comparison is ordinal
			// and case-sensitive, and on duplicate names the first match wins. A missing name also
			// returns null.
			if (string.IsNullOrEmpty(name)) return null;
			foreach (MetadataItem i in this.Metadata)
			{
				if (string.CompareOrdinal(i.Name, name) == 0) return i.Value;
			}
			return null;
		}

		/// <summary>
		/// Opens a stream to read the item content.
		/// </summary>
		/// <remarks>
		/// The caller is responsible for disposing of stream resources.
		/// </remarks>
		public global::System.IO.Stream OpenStream()
		{
			// Each call opens a new stream from the owner, so two calls give two independent
			// streams.
			return m_owner.OpenStream(this);
		}

		/// <summary>
		/// Opens parser for the item content.
		/// </summary>
		/// <remarks>
		/// The caller is responsible for disposing of parser.
		/// </remarks>
		public global::GalnoRas.Parser.Parser OpenParser()
		{
			// The overloads pass null down. Null settings mean no OCR connector, no external
			// resource handler and no logger.
			return this.OpenParser(null);
		}

		/// <summary>
		/// Opens parser for the item content and with specified load options.
		/// </summary>
		/// <param name="loadOptions">The options for parser loading document.</param>
		/// <remarks>
		/// The caller is responsible for disposing of parser.
		/// </remarks>
		public global::GalnoRas.Parser.Parser OpenParser(global::GalnoRas.Parser.Options.LoadOptions loadOptions)
		{
			return this.OpenParser(loadOptions, null);
		}

		/// <summary>
		/// Opens parser for the item content and with specified load options and parser settings.
		/// </summary>
		/// <param name="loadOptions">The options for parser loading document.</param>
		/// <param name="parserSettings">The parser settings.</param>
		/// <remarks>
		/// The caller is responsible for disposing of parser.
		/// </remarks>
		public global::GalnoRas.Parser.Parser OpenParser(global::GalnoRas.Parser.Options.LoadOptions loadOptions, global::GalnoRas.Parser.Options.ParserSettings parserSettings)
		{
			// The stream is opened before the try block. If opening fails, there is nothing to
			// dispose.
			global::System.IO.Stream itemStream = m_owner.OpenStream(this);
			try
			{
				var loadContext = new ParserContext(loadOptions, m_owner.OpenStream(), parserSettings == null ? null : parserSettings.OcrConnector, parserSettings == null ? null : parserSettings.ExternalResourceHandler);
				Parser parser = new Parser(DocumentHandlerFactory.OpenStream2(itemStream, loadContext), parserSettings);
				return parser;
			}
			catch (System.Exception e)
			{
				// On failure the error is logged if a logger exists, the item stream is disposed,
				// and the original exception is rethrown with its stack trace. On success the
				// stream is not disposed here; it goes into the handler that the returned parser
				// wraps.
				if (parserSettings != null && parserSettings.Logger != null)
				{
					// log the error message
					parserSettings.Logger.Error(e.Message, e);
				}
				if (itemStream != null)
				{
					itemStream.Dispose();
				}
				throw;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerItem"/> class.
		/// </summary>
		/// <param name="owner">The owner container item.</param>
		/// <param name="name">The item name.</param>
		/// <param name="directory">The item directory.</param>
		/// <param name="size">The item size.</param>
		/// <param name="metadata">The metadata list.</param>
		internal ContainerItem(IContainerStream owner, string name, string directory, long size, global::System.Collections.Generic.IEnumerable<global::GalnoRas.Parser.Data.MetadataItem> metadata)
		{
			if (owner == null)
				throw new global::System.ArgumentNullException("owner");
			// Owner, name and directory are all required. An empty name or directory is rejected.
			if (string.IsNullOrEmpty(name))
				throw new global::System.ArgumentException("name");
			if (string.IsNullOrEmpty(directory))
				throw new global::System.ArgumentException("directory");

			m_owner = owner;
			this.SetName(name);
			this.SetDirectory(LicenseBootstrap.NormalizePath(directory));
			this.SetSize(size);
			// Metadata is copied into a read-only list, so later changes to the caller's sequence
			// do not show. Null becomes an empty array, so Metadata is never null.
			this.SetMetadata(metadata != null ? new global::System.Collections.ObjectModel.ReadOnlyCollection<global::GalnoRas.Parser.Data.MetadataItem>(new global::System.Collections.Generic.List<global::GalnoRas.Parser.Data.MetadataItem>(metadata)) : new global::GalnoRas.Parser.Data.MetadataItem[0]);
			// The path is built from the directory and name. For example, "docs" and "a.txt"
			// combine to "docs\a.txt" on Windows before normalization.
			m_filePath = LicenseBootstrap.NormalizePath(global::System.IO.Path.Combine(this.Directory, this.Name));
			// Null means content detection has not run yet.
			m_fileType = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerItem"/> class.
		/// </summary>
		/// <param name="owner">The owner container item.</param>
		/// <param name="filePath">The item file path.</param>
		/// <param name="size">The item size.</param>
		/// <param name="metadata">The metadata list.</param>
		internal ContainerItem(IContainerStream owner, string filePath, long size, global::System.Collections.Generic.IEnumerable<global::GalnoRas.Parser.Data.MetadataItem> metadata)
		{
			if (owner == null)
				throw new global::System.ArgumentNullException("owner");
			if (string.IsNullOrEmpty(filePath))
				throw new global::System.ArgumentException("filePath");

			m_owner = owner;
			// Name and directory are derived from the path. For a bare "a.txt", GetDirectoryName
			// gives an empty directory, which the other constructor would reject.
			m_filePath = LicenseBootstrap.NormalizePath(filePath);
			this.SetName(global::System.IO.Path.GetFileName(m_filePath));
			this.SetDirectory(LicenseBootstrap.NormalizePath(global::System.IO.Path.GetDirectoryName(m_filePath)));
			this.SetSize(size);
			this.SetMetadata(metadata != null ? new global::System.Collections.ObjectModel.ReadOnlyCollection<global::GalnoRas.Parser.Data.MetadataItem>(new global::System.Collections.Generic.List<global::GalnoRas.Parser.Data.MetadataItem>(metadata)) : new global::GalnoRas.Parser.Data.MetadataItem[0]);
		}

		/// <summary>
		/// Detects file type of the item.
		/// </summary>
		/// <param name="detectionMode">The file type detection mode.</param>
		/// <returns>File type or unknown.</returns>
		public global::GalnoRas.Parser.Options.FileType DetectFileType(global::GalnoRas.Parser.Options.FileTypeDetectionMode detectionMode)
		{
			GalnoRas.Parser.Options.FileType detectedFileType = global::GalnoRas.Parser.Options.FileType.Unknown;
			// Default tries the extension first and reads content only when the extension gives
			// Unknown. Extension mode never opens the stream. Any other mode returns Unknown.
			if (detectionMode == GalnoRas.Parser.Options.FileTypeDetectionMode.Default || detectionMode == GalnoRas.Parser.Options.FileTypeDetectionMode.Extension)
			{
				detectedFileType = FileInfoReader2.Instance.DetectFileTypeByExtension(this.Name);
			}
			if (detectionMode == GalnoRas.Parser.Options.FileTypeDetectionMode.Content || (detectionMode == GalnoRas.Parser.Options.FileTypeDetectionMode.Default && detectedFileType == GalnoRas.Parser.Options.FileType.Unknown))
			{
				// The content result is cached, including Unknown, so repeated content detection
				// does not reopen the stream. Extension results are not cached.
				if (m_fileType != null) return m_fileType;

				detectedFileType = this.DetectFileTypeByContent();
				m_fileType = detectedFileType;
			}
			return detectedFileType;
		}

		/// <summary>
		/// Detects file type of the item by content.
		/// </summary>
		/// <returns>File type or unknown.</returns>
		private GalnoRas.Parser.Options.FileType DetectFileTypeByContent()
		{
			GalnoRas.Parser.Options.FileType detectedFileType = GalnoRas.Parser.Options.FileType.Unknown;
			global::System.IO.Stream stream = m_owner.OpenStream(this);
			try
			{
				GalnoRas.Parser.Options.FileType fileType = FileInfoReader2.Instance.Detect(stream, (GalnoRas.Parser.Options.LoadOptions)null).FileType;
				if (fileType != GalnoRas.Parser.Options.FileType.Unknown) return fileType;

				// The first detector has read from the stream, so it is rewound before the second
				// attempt. This needs a seekable stream.
				stream.Position = 0;
				detectedFileType = LicenseBootstrap.DetectFileTypeByContent(stream);
			}
			finally
			{
				// Runs even when the try block returns early with the first detector's result.
				if (stream != null) stream.Dispose();
			}
			return detectedFileType;
		}

		private readonly IContainerStream m_owner;
		private readonly string m_filePath;
		private GalnoRas.Parser.Options.FileType m_fileType;
		private string m_name;
		private string m_directory;
		private long m_size;
		private global::System.Collections.Generic.IEnumerable<global::GalnoRas.Parser.Data.MetadataItem> m_metadata;
	}
}
