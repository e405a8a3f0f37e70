/// <summary>
/// Session that builds a DataReader from the source's caoq(), reads a RecordHeader5 from that
/// reader, passes the header to the base, and keeps both for its getters.
/// </summary>
internal sealed class SessionPair : BaseSession
{
	private readonly DataReader reader;

	private readonly RecordHeader5 header;

	public SessionPair(ByteSource2 document, IRecordHandler log)
		: this(document, new DataReader(document.caoq()), log)
	{
	}

	/// <summary>
	/// The constructor chain lets a single DataReader feed both the header and the stored reader
	/// field.
	/// </summary>
	private SessionPair(ByteSource2 document, DataReader arch, IRecordHandler log)
		: this(document, arch, new RecordHeader5(arch), log)
	{
	}

	private SessionPair(ByteSource2 document, DataReader arch, RecordHeader5 decrypt, IRecordHandler log)
		: base(document, decrypt, log)
	{
		reader = arch;
		header = decrypt;
	}

	public DataReader GetContext()
	{
		return reader;
	}

	public RecordHeader5 GetTransport()
	{
		return header;
	}
}
