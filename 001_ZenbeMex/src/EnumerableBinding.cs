/// <summary>
/// Binds any IEnumerable collection type for a serializer. Reading creates the collection through
/// the metadata factory and adds each element through the metadata add delegate. Writing enumerates
/// the collection one element at a time and can stop partway, because the enumerator is kept in the
/// write frame between calls.
/// </summary>
internal class EnumerableBinding<T0> : StateProcessor<T0, object> where T0 : System.Collections.IEnumerable
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsSingleton()
	{
		return true;
	}

	/// <summary>
	/// The metadata add delegate is cast to Action&lt;T0, object&gt;, so it must take the
	/// collection and one element in that shape.
	/// </summary>
	protected sealed override void ApplyState2(in object value, ref CursorState state)
	{
		((System.Action<T0, object>)state.current.Metadata.GetAddMethod()).Invoke((T0)state.current.Value, value);
	}

	protected sealed override void InvokeResolver(ref Reader2 reader, [ArgumentAttribute] ref CursorState state, SerializationContext context)
	{
		if (state.GetCurrentScope()?.TryResolve(ref state) ?? false)
		{
			return;
		}

		System.Func<object> factory;
		factory = state.current.Metadata.CreateInstance;
		if (factory == null)
		{
			Diagnostics2.ReportMissingFactory(GetTargetType(), ref reader, ref state);
		}

		state.current.Value = factory();
	}

	protected sealed override bool ProcessValue(ValueWriter writer, T0 collection, SerializationContext context, ref WriteState state)
	{
		System.Collections.IEnumerator enumerator;
		// A stored enumerator means an earlier call paused. It already points at the next element,
		// so MoveNext is not called before that element is written. A new enumerator that yields
		// nothing ends the write at once.
		if (state.Frame.Enumerator != null)
		{
			enumerator = state.Frame.Enumerator;
		}
		else
		{
			enumerator = collection.GetEnumerator();
			state.Frame.Enumerator = enumerator;
			if (!enumerator.MoveNext())
			{
				return true;
			}
		}

		ElementReader2<object> elementWriter = GetCachedValue(ref state);
		do
		{
			// Both early returns leave the enumerator in the frame, so the next call resumes at
			// the same element.
			if (JsonConverter.ShouldPause(ref state, writer))
			{
				return false;
			}

			object item = enumerator.Current;
			if (!elementWriter.TryWrite(writer, in item, context, ref state))
			{
				return false;
			}

			// The index advances only after an element is fully written.
			state.Frame.AdvanceIndex();
		}
		while (enumerator.MoveNext());

		return true;
	}
}
