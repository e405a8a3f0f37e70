/*
 * Abstract base for a resource that holds a swappable state object. It exposes overridable hooks
 * for errors, events and resets, which do nothing by default. Subclasses supply the default
 * content and the handle.
 */
using System;

internal abstract class CachedResourceBase : dof
{
	/// <summary>
	/// Volatile, so a value written by SetState on one thread is seen by Release on another.
	/// </summary>
	private volatile ecz state;

	public abstract Codec CreateDefaultContent();

	public abstract IBlockCodec CreateHandle();

	public virtual void Release()
	{
		// Reads the field once into a local, so a concurrent SetState(null) cannot slip in between
		// the null check and the call.
		ecz current = state;
		if (current != null)
		{
			current.akit();
		}
	}

	public virtual void SetState(ecz value)
	{
		state = value;
	}

	public virtual bool IsCompressed()
	{
		return false;
	}

	public virtual bool IsStreamed()
	{
		return false;
	}

	public virtual void EnsureEnabled(bool value)
	{
		if (!value)
		{
			// Any false argument throws with code 40.
			throw new ProtocolException2(40);
		}
	}

	public virtual void OnError(byte byteID, byte byteType, string message, Exception e)
	{
	}

	public virtual void OnEvent(byte byteID, byte byteFunction)
	{
	}

	public virtual void OnReset()
	{
	}
}
