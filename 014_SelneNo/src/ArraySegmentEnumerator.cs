/// <summary>
/// Chunked source iterator.
/// </summary>
internal sealed class ArraySegmentEnumerator<T> : TypedRenderBase<T>
{
	private readonly T[] source;
	/// <summary>
	/// Private copy of the current region. It is made only when cqub.cuxn is set and cqub.cuxo is
	/// not, and Process clears it.
	/// </summary>
	private T[] buffer;
	private bool finished;

	public ArraySegmentEnumerator(T[] source, BlockSink<T> sink)
		: base(sink)
	{
		this.source = source;
	}

	public override bool CanProcess()
	{
		if (this.finished) return false;

		// Once cqub.Current is non-null, a buffered copy is written back into source at offset
		// cuxk unless cuxm is set. The state is then reset and the enumerator reports no more
		// work.
		if (this.cqub.Current != null)
		{
			//copying from buffer
			if (this.buffer != null && !this.cqub.cuxm)
			{
				System.Array.Copy(this.buffer, 0, this.source, this.cqub.cuxk, this.cqub.cuxl);
			}

			Process();
			this.finished = true;

			return false;
		}

		// Otherwise cuxr receives a region: either a fresh copy of cuxl items taken from offset
		// cuxk, or a view straight into source.
		if (!this.cqub.cuxo && this.cqub.cuxn)
		{
			this.buffer = new T[this.cqub.cuxl];
			System.Array.Copy(this.source, this.cqub.cuxk, this.buffer, 0, this.cqub.cuxl);

			this.cqub.cuxr(new BufferRegion<T>(this.buffer, this.cqub.cuxj));
		}
		else
		{
			this.cqub.cuxr(new BufferRegion<T>(this.source, this.cqub.cuxk, this.cqub.cuxl, this.cqub.cuxj));
		}

		return true;

	}

	public override void Process()
	{
		this.cqub.cuxr(null);
		this.finished = false;
		this.buffer = null;
	}
}
