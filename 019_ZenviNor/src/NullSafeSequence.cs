using System.Collections;
using System.Collections.Generic;

internal readonly struct NullSafeSequence<T> : IGroupedSequence<T>, IEnumerable<T>, IEnumerable where T : Node4
{
	private readonly IEnumerable<T> source;

	public NullSafeSequence(IEnumerable<T> source)
	{
		ArgumentGuard2.ThrowIfNull(source, ResourceStrings2.GetString(-922956545));
		this.source = source;
	}

	public static readonly NullSafeSequence<T> Empty;

	public IEnumerator<T> GetEnumerator()
	{
		// When constructed with a non-null source that source is enumerated; the default struct
		// has a null source and enumerates as an empty sequence.
		return (source ?? (IEnumerable<T>)new T[0]).GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
