/*
 * Wraps a BufferSlice as a BufferSegment3. It uses the slice's own array when partial copying is
 * off or the slice spans the whole array. Otherwise it uses a private copy of just that range,
 * which ReleaseItem writes back.
 */
using ZenviNor;

internal sealed class ArrayCopier<T> : LockedEnumerator<T>
{
	private T[] copy;

	protected override BufferSegment3<T> CreateWrapper(BufferSlice<T> accessor)
	{
		if (!ImagingSettings.CopyPartialBuffers || accessor.IsFullSpan())
		{
			copy = null;
			return new BufferSegment3<T>(accessor.ToArray(), accessor.StartOffset, accessor.ElementCount, Rectangle.Empty);
		}
		// One copy field per instance, so a wrapper must be released before the next is created;
		// e.g. StartOffset 4, ElementCount 3 copies elements 4 to 6 into indexes 0 to 2.
		copy = new T[accessor.ElementCount];
		MemoryUtility.CopyArrayRange(accessor.ToArray(), accessor.StartOffset, copy, 0L, accessor.ElementCount);
		return new BufferSegment3<T>(copy, Rectangle.Empty);
	}

	protected override void ReleaseItem(BufferSlice<T> accessor)
	{
		if (copy != null)
		{
			if (!ImagingSettings.IsReadOnly)
			{
				// Writes the edited copy back over the same range unless
				// ImagingSettings.IsReadOnly is set; either way the copy is dropped.
				MemoryUtility.CopyArrayRange(copy, 0L, accessor.ToArray(), accessor.StartOffset, accessor.ElementCount);
			}
			copy = null;
		}
	}
}
