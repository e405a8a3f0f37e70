using System;
using System.Collections.Generic;

/// <summary>
/// Converter for Dictionary fields.
/// </summary>
/// <typeparam name="T0">Dictionary type of field.</typeparam>
/// <typeparam name="T1">Key type of dictionary keys.</typeparam>
/// <typeparam name="T2">Value type of dictionary values.</typeparam>
internal class DictionaryCollector<T0, T1, T2>
	: KeyValueIterator<T0, T1, T2>
	where T0 : IReadOnlyDictionary<T1, T2>
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public DictionaryCollector()
	{
	}
	protected sealed override void ApplyValue(T1 d, in T2 e, SerializationContext x, ref CursorState y)
	{
		((Dictionary<T1, T2>)y.current.Target)[d] = e;
	}
	internal sealed override bool IsEnumerable() => false;
	internal override bool AllowsNull() => false;
	protected sealed override void ReadValue(ref Reader2 d, [ArgumentAttribute] ref CursorState e)
	{
		// A fresh mutable Dictionary is created per value, so later entries write into this buffer
		// instead of the read-only target.
		e.current.Target = new Dictionary<T1, T2>();
	}
	internal sealed override bool SupportsMerge() => true;
	protected sealed override void PrepareContext(ref CursorState d, SerializationContext e)
	{
		// Entries are first gathered into a mutable Dictionary, then passed to the target type's
		// constructor delegate, which builds the read-only result from them.
		Func<IEnumerable<KeyValuePair<T1, T2>>, T0> x=(Func<IEnumerable<KeyValuePair<T1, T2>>, T0>)d.current.TypeInfo.GetConstructor();
		d.current.Target = x((Dictionary<T1, T2>)d.current.Target);
	}
}
