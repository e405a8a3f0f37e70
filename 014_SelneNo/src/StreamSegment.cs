/// <summary>
/// Holds a stream with a start index and a length, fixed at construction; nothing is checked
/// against the stream, and this class never reads or closes it.
/// </summary>
internal sealed class StreamSegment {
	private readonly global::System.Int32 startIndex;
	private readonly global::System.Int32 segmentLength;
	private readonly global::System.IO.Stream baseStream;

	public StreamSegment(global::System.IO.Stream stream, global::System.Int32 start, global::System.Int32 length) {
		this.baseStream = stream;
		this.startIndex = start;
		this.segmentLength = length;
	}

	public global::System.Int32 GetStartIndex() {
		return this.startIndex;
	}

	public global::System.Int32 GetSegmentLength() {
		return this.segmentLength;
	}

	public global::System.IO.Stream GetBaseStream() {
		return this.baseStream;
	}
}
