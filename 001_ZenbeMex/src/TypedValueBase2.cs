/*
 * Holds a priority, mode and payload for subclasses, and implements Create<T> by checking that T
 * can be assigned to TBase and then casting the result of CreateValue.
 */
using System;
internal abstract class TypedValueBase2<TBase> : IFactory
{
	private readonly int priority;

	private readonly int mode;

	private readonly byte[] payload;

	protected abstract object CreateValue();

	protected TypedValueBase2(int priority, int mode, byte[] payload)
	{
		this.priority = priority;
		this.mode = mode;
		this.payload = payload;
	}

	protected int GetPriority()
	{
		return priority;
	}

	protected int GetMode()
	{
		return mode;
	}

	protected byte[] GetPayload()
	{
		return payload;
	}

	public virtual T Create<T>()
	{
		// An incompatible T throws InvalidCastException naming both types before CreateValue runs.
		// A compatible T can still fail at the cast if CreateValue returns another type.
		if (!typeof(TBase).IsAssignableFrom(typeof(T)))
		{
			throw new InvalidCastException(StringTable.cgza(1247421312) + typeof(T).Name + StringTable.cgza(1247421289) + typeof(TBase).Name + StringTable.cgza(1247082951));
		}
		return (T)CreateValue();
	}
}
