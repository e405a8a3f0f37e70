/*
 * Forwards stream calls to the wrapped stream. Close calls the owner's Finish and does not call
 * the base Close.
 */
using System.Diagnostics;
using System.IO;

internal sealed class OwnedStream : ForwardingStream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly WriterBase2 owner;

	public OwnedStream(WriterBase2 owner, Stream inputStream) : base(inputStream)
	{
		this.owner = owner;
	}

	public override void Close()
	{
		owner.Finish();
	}
}
