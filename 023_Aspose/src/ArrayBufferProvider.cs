/// <summary>
/// Hands out chunks as a ChunkView over the request's own array. When RuntimeFlags.n is set and
/// request.c() is false, it hands out a fresh copy instead, and Release writes that copy back
/// unless RuntimeFlags.t is set. For a non-empty RuntimeFlags.d, each chunk gets request.v / width
/// whole rows, stacked below the previous chunk until Reset. For example, width 100 and v 250 give
/// 2 rows. Acquire and Release must alternate, because copyBuffer holds one chunk at a time.
/// </summary>
internal sealed class ArrayBufferProvider<T> : BufferProviderBase<T> {

	private int rowOffset;

	private T[] copyBuffer;

	public ArrayBufferProvider(LongSequence<T> sequence, IChunkSource<T> source) : base(sequence, source) {
	}

	public override void Reset() {
		this.rowOffset = 0;
		base.Reset();
	}

	protected override ChunkView<T> Acquire(BufferRequest<T> request) {
		IntRect bounds = RuntimeFlags.d;
		IntRect rect;
		if (bounds.IsEmpty) {
			rect = IntRect.GetEmpty();
		} else {
			int rows = (int)(request.v / bounds.GetWidth());
			rect = new IntRect(bounds.GetLeft(), bounds.GetTop() + this.rowOffset, bounds.GetWidth(), rows);
			this.rowOffset += rows;
		}
		if (!RuntimeFlags.n || request.c()) {
			this.copyBuffer = null;
			return new ChunkView<T>(request.GliFd(), request.d, request.v, rect);
		}
		this.copyBuffer = new T[request.v];
		ArrayCopier.d(request.GliFd(), request.d, this.copyBuffer, 0L, request.v);
		return new ChunkView<T>(this.copyBuffer, rect);
	}

	protected override void Release(BufferRequest<T> request) {
		if (this.copyBuffer != null) {
			if (!RuntimeFlags.t) {
				ArrayCopier.d(this.copyBuffer, 0L, request.GliFd(), request.d, request.v);
			}
			this.copyBuffer = null;
		}
	}
}
