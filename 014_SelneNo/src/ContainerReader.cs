using System.Collections.Generic;

/// <summary>
/// Reads the tables of a font container and writes them to the target stream.
/// </summary>
internal class ContainerReader
	: FontTableWriter2
{
	#region Fields

	/// <summary>
	/// The source container.
	/// </summary>
	protected StreamSource3 sourceContainer;

	/// <summary>
	/// The file stream length
	/// </summary>
	private long streamLength;

	#endregion

	/// <summary>
	/// Initializes a new instance of the <see cref="ContainerReader"/> class.
	/// </summary>
	/// <param name="source">The source container.</param>
	/// <param name="stream">The target stream.</param>
	public ContainerReader(StreamSource3 source, System.IO.Stream stream)
	{
		this.sourceContainer = source;
		this.stream = stream;
	}
	/// <summary>
	/// Reads the container and writes its tables.
	/// </summary>
	public override void LoadContent()
	{
		var entries = this.ReadEntries(out SlotStore header);
		// The size delegate is created once and then reused. It returns 8 for every entry.
		WriteTables(
			entries,
			ContainerReader.ReaderCache.cachedPolicy ?? (ContainerReader.ReaderCache.cachedPolicy = ContainerReader.ReaderCache.Instance.GetDefaultSize),
			header.GetSlot2(),
			this.stream);
	}

	/// <summary>
	/// Gets the file stream length
	/// </summary>
	/// <returns>The long value</returns>
	public long GetStreamLength()
	{
		return this.streamLength;
	}

	/// <summary>
	/// Reads the table entries of the container.
	/// </summary>
	/// <returns>The table entries.</returns>
	/// <exception cref="ContainerException">The stream does not support reading.</exception>
	protected System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> ReadEntries(out SlotStore header)
	{
		var baseStream = this.sourceContainer.OpenStream();
		// The stream must be readable, seekable and non-empty. Otherwise a ContainerException is
		// thrown.
		if (!baseStream.CanRead || !baseStream.CanSeek)
		{
			throw new ContainerException(StringDecoder.DecodeString(312485203));
		}

		if (baseStream.Length == 0)
		{
			throw new ContainerException(StringDecoder.DecodeString(312485130));
		}

		// Recorded before parsing, so GetStreamLength holds the length even if parsing fails
		// later.
		streamLength = baseStream.Length;

        try
        {
            // Set the initial position
            baseStream.Seek(0, System.IO.SeekOrigin.Begin);

            using (var reader = new BinaryStreamReader(this.sourceContainer))
            {
                // identify the header id
                var id = reader.ReadUInt32();

                // check the container signature
                switch (id)
                {
                    // First signature: the section reader supplies both the entries and the
                    // header.
                    case 0x774F4646u:
                        var sectionReader = new SectionReader(reader, id);
                        var dict = sectionReader.GetEntries();
                        header = sectionReader.GetIndex();
                        return dict;

                    // Second signature: the header is read into a UintValueHolder first, and the
                    // entries come from ModernContainerReader.
                    case 0x774F4632u:

                        header = new UintValueHolder();
                        header.SetSlot1(id);
                        ContainerHelper.ajcq(reader, header as UintValueHolder);

                        // A header whose second slot is 0x74746366 is rejected.
                        if (header.GetSlot2() == 0x74746366u)
                        {
                            throw new ContainerException(StringDecoder.DecodeString(312485147));
                        }
                        var modernReader = new ModernContainerReader(reader, header as UintValueHolder);
                        return modernReader.GetEntries();

                    default:
                        throw new ContainerException(string.Format(StringDecoder.DecodeString(312485097), id));
                }
            }
        }
        catch (System.Exception)
        {
            // Every failure in the try block ends up as this one exception, including the
            // signature errors thrown above. The inner exception is not kept.
            throw new ContainerException(StringDecoder.DecodeString(312485018));
        }
    }

	protected void HandleChunkStart(BinaryStreamReader reader, uint startRecordPos, System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> tree)
	{

	}
	protected void HandleChunkEnd(BinaryStreamReader reader, uint startRecordPos, System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> tree)
	{

	}

	[System.Serializable]
	private sealed class ReaderCache
	{
		public static readonly ContainerReader.ReaderCache Instance = new ContainerReader.ReaderCache();
		public static FontTableWriter2.OffsetResolver cachedPolicy;

		/// <summary>
		/// The entry is ignored, and every table gets 8.
		/// </summary>
		internal long GetDefaultSize(FontTableWriter2.TableEntry x)
		{
			return 8;
		}
	}
}
