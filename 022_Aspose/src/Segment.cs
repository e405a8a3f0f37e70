internal abstract partial class Segment
{
	/// <summary>
	/// Sentinel length meaning the segment has no set end.
	/// </summary>
	protected static int Unbounded = int.MaxValue;

	internal ByteSource2 canvas;

	private int offset;

	private int length = Unbounded;

	protected Segment(ByteSource2 data)
	{
		// Every constructor path ends here, so each new segment registers one reference on the
		// shared data before storing it.
		data.AddReference();
		canvas = data;
	}

	protected Segment(Segment source, int start, int length)
		: this(source.canvas)
	{
		SetRange(source.offset + start, length);
	}

	protected Segment(Segment source, int start)
		: this(source.canvas)
	{
		// start is relative to the source's offset, and a bounded source's length shrinks by
		// start. A source at offset 10 with length 50 and start 5 gives offset 15 and length 45;
		// an unbounded source stays unbounded.
		SetRange(source.offset + start, (source.length != Unbounded) ? (source.length - start) : Unbounded);
	}

	public abstract Segment Slice(int length);

	public abstract Segment Slice(int start, int length);
}
