/*
 * Holds one channel value kept within 0 to 255 and acting as a chain link with no successor.
 * LayoutException is a plain exception type with the four usual constructors, including the one
 * used for serialization.
 */
using System;

[Serializable]
internal sealed class LayoutException : ExceptionBase2
{
	public LayoutException()
	{
	}

	public LayoutException(string message) : base(message)
	{
	}

	public LayoutException(string message, Exception innerException) : base(message, innerException)
	{
	}

	protected LayoutException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
}

internal sealed class ChannelValue : IChainLink
{
	private int value;

	public ChannelValue()
	{
	}

	public bool HasNext()
	{
		return false;
	}

	public IChainLink Next()
	{
		return (IChainLink)this.MemberwiseClone();
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	internal int GetValue()
	{
		return value;
	}

	internal void SetValue(int newValue)
	{
		// Out-of-range input is clamped, not rejected: 300 is stored as 255 and -5 as 0.
		value = newValue > 255 ? 255 : newValue < 0 ? 0 : newValue;
	}

	internal bool IsZero()
	{
		return value == 0;
	}
}
