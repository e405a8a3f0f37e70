/*
 * Adapts a ConverterBase<T> to GenericBase<T> by forwarding each type query, read, visit and
 * schema request to the wrapped source. The constructor copies the source's mode and flag values
 * once, at construction. Writes take a direct path through a prebuilt write delegate when the
 * serialization state allows it, and otherwise go back to the source.
 */
using System;

internal sealed class DelegatingMember<T> : GenericBase<T>
{
	private readonly ConverterBase<T> source;
	private readonly bool isSealed;

	public DelegatingMember(ConverterBase<T> source)
	{
		this.source = source;
		SetMode(source.GetMode());
		SetCacheable(source.IsCacheable());
		SetRoot(source.IsRoot());
		SetTypeHandled(source.IsTypeHandled());
		SetNullableValue(source.IsNullableValue());
		SetReadOnly(source.IsReadOnlyValue());
		// IsSealed reports the source's read-only value as it was when this wrapper was built.
		isSealed = source.IsReadOnlyValue();
	}

	internal ConverterBase<T> GetSource()
	{
		return source;
	}

	internal override Type GetClrType()
	{
		return GetSource().GetValueType();
	}

	internal override Type GetElementType()
	{
		return GetSource().GetItemType();
	}

	internal override ValueConverter2 GetMetadata()
	{
		return GetSource().GetKeyConverter();
	}

	public override bool IsSealed()
	{
		return isSealed;
	}

	/// <summary>
	/// Each of these overrides forwards to the source member it calls, whose name differs from the
	/// override's own name.
	/// </summary>
	internal override bool IsValueType()
	{
		return GetSource().IsOpenType();
	}

	internal override bool IsReference()
	{
		return GetSource().IsCollectionType();
	}

	internal override bool IsNullableFlag()
	{
		return GetSource().HasDirectWriter();
	}

	internal override bool IsPrimitive()
	{
		return GetSource().IsNullableType();
	}

	internal override bool TryGetValue(ref ValueReader reader, Type type, SerializationContext context, [CollectionBuilder] ref WriterState state, out T value)
	{
		return GetSource().ReadWithContext(ref reader, type, context, ref state, out value);
	}

	internal override bool InvokeHandler(JsonWriter2 writer, T value, SerializationContext context, ref SerializationState state)
	{
		DelegateFactories factories = state.Current.Factories;
		// The direct path needs all four conditions: writing is not suspended, the factories allow
		// direct writes, the current options are empty and the depth limit is not exceeded.
		if (!state.IsSuspended && factories.CanWriteDirectly() && !DictionaryHelper.IsNonEmpty(state.Current.Options) && !state.IsDepthExceeded())
		{
			((ElementSource<T>)(object)factories).WriteDelegate.Invoke(writer, value);
			return true;
		}
		return GetSource().WriteWithContext(writer, value, context, ref state);
	}

	internal override void Visit(DelegateFactories factories, SerializationContext context)
	{
		GetSource().GetTypeInfo(factories, context);
	}

	internal override JsonSchema Resolve(SchemaContext schemaContext)
	{
		return GetSource().GetContract(schemaContext);
	}
}
