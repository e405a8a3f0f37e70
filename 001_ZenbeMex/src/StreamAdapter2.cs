/// <summary>
/// BlockStream whose five constructors pass the stream, leave-open flag, compression stream or
/// buffer size straight to the base. Disposal goes only through ReleaseStream, with the disposing
/// flag.
/// </summary>
internal sealed class StreamAdapter2 : BlockStream {
	public StreamAdapter2(System.IO.Stream stream) : base(stream) {
	}

	public StreamAdapter2(System.IO.Stream stream, bool leaveOpen) : base(stream, leaveOpen) {
	}

	public StreamAdapter2(System.IO.Stream stream, CompressionStream compression) : base(stream, compression) {
	}

	public StreamAdapter2(System.IO.Stream stream, int bufferSize) : base(stream, bufferSize) {
	}

	public StreamAdapter2(System.IO.Stream stream, int bufferSize, bool leaveOpen) : base(stream, bufferSize, leaveOpen) {
	}

	protected override void Dispose(bool disposing) {
		ReleaseStream(disposing);
	}
}
