/*
 * Adapts a reference type TIn to an existing converter for TOut: writing maps the value through
 * mDirect and passes it to mChain, while reading takes a TOut from mChain and maps it back through
 * mReverse. Null is written through writer.dmvf and read as null without calling the mappings.
 */
using System;

internal sealed class ReferenceConverter<TIn, TOut> : ConverterBase<TIn> where TIn : class
{
	private readonly ConverterBase<TOut> mChain;
	private readonly Func<TIn, TOut> mDirect;
	private readonly Func<TOut, TIn> mReverse;

	internal override Type GetItemType()
	{
		return typeof(TOut);
	}

	internal override ValueConverter2 GetKeyConverter()
	{
		return mChain;
	}

	public override bool AllowsNull()
	{
		return true;
	}

	internal override bool ReadWithContext(ref ValueReader reader, Type targetType, SerializationContext context, [CollectionBuilder] ref WriterState state, out TIn target)
	{
		// The null shortcut applies only while state.bwet() is false; otherwise a null token
		// reaches mChain.
		if (!state.bwet() && reader.amzv() == ValueKind.Null)
		{
			target = null;
			return true;
		}

		// The fkqd value is copied into the state before delegating, as the write path does too.
		state.bwei.cpcf = state.bwei.cpcn.elbn().fkqd;

		TOut tout;
		bool isEmptyTag;
		if (mChain.ReadInternal(ref reader, typeof(TOut), context, ref state, out tout, out isEmptyTag))
		{
			target = mReverse(tout);
			return true;
		}

		// When mChain fails, the result is false with a null target.
		target = null;
		return false;
	}

	internal override bool WriteWithContext(JsonWriter2 writer, TIn o, SerializationContext context, ref SerializationState state)
	{
		if (o == null)
		{
			writer.dmvf();
			return true;
		}

		TOut tout = mDirect(o);
		state.bjop.ehez = state.bjop.ehfb.elbn().fkqd;
		return mChain.WriteCore(writer, in tout, context, ref state);
	}

	public override void WriteValue2(JsonWriter2 writer, TIn value, SerializationContext context)
	{
		if (value == null)
		{
			writer.dmvf();
			return;
		}

		TOut converted = mDirect(value);
		mChain.WriteValue2(writer, converted, context);
	}

	public override TIn ReadValue2(ref ValueReader reader, Type targetType, SerializationContext context)
	{
		if (reader.amzv() == ValueKind.Null)
		{
			return null;
		}

		TOut ret = mChain.ReadValue2(ref reader, typeof(TOut), context);

		return mReverse(ret);
	}
}
