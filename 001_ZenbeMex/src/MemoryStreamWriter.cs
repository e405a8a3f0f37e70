/// <summary>
/// Collects node output in an in-memory buffer. Both public Save overloads write into it with the
/// same looked-up string, GetStream exposes it, and the protected Save hands its contents to ddzm.
/// </summary>
internal sealed class MemoryStreamWriter : BufferedWriter
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.IO.MemoryStream buffer = new System.IO.MemoryStream();

	public MemoryStreamWriter(System.IO.Stream stream)
		: base(stream)
	{
	}

	public MemoryStreamWriter(System.IO.Stream stream, int bufferSize, bool leaveOpen)
		: base(stream, bufferSize, leaveOpen)
	{
	}

	protected override void Save()
	{
		// ToArray copies the buffer, so later writes do not alter the array already passed.
		this.ddzm(49, buffer.ToArray());
	}

	public override void Save(NodeBase2 node)
	{
		node.aszb((System.IO.Stream)buffer, StringTable2.Lookup(-2077904491));
	}

	public override void Save(AsnObject node)
	{
		node.aszb((System.IO.Stream)buffer, StringTable2.Lookup(-2077904491));
	}

	public override System.IO.Stream GetStream()
	{
		return buffer;
	}
}
