using ZenviNor;

/// <summary>
/// Binary record holding its data in a memory stream
/// </summary>
[StringValue]
internal sealed class BufferedStreamRecord : BinaryRecord
{
	private System.IO.MemoryStream content;
	private int contentLength;

	/// <summary>
	/// Initializes a new instance of the <see cref="BufferedStreamRecord"/> class.
	/// </summary>
	public BufferedStreamRecord()
	{
		this.Level = 1039;
	}

	/// <summary>
	/// Gets data stream of object
	/// </summary>
	public System.IO.MemoryStream GetBuffer()
	{
		return this.content;
	}

	/// <summary>
	/// Sets data stream of object
	/// </summary>
	/// <param name="stream">The data stream.</param>
	public void SetBuffer(System.IO.MemoryStream stream)
	{
		this.content = stream;
		this.contentLength = 0;

		if (!(this.content is null))
		{
			this.contentLength = (int)this.content.Length;
		}
	}

	/// <summary>
	/// Gets object data length
	/// </summary>
	public override int GetBodyLength()
	{
		return this.contentLength;
	}

	/// <summary>
	/// Gets binary data object type
	/// </summary>
	public override int GetFlags()
	{
		return 5;
	}

	/// <summary>
	/// Writing object data to <see cref="StreamContainer"/>.
	/// </summary>
	/// <param name="streamContainer">The stream.</param>
	protected override void DoWriteData(StreamContainer streamContainer)
	{
		if (!(this.content is null))
		{
			var session = new byte[this.contentLength];
			this.content.Position = 0;
			this.content.Read(session, 0, this.contentLength);
			streamContainer.Write(session);
		}
	}
}
