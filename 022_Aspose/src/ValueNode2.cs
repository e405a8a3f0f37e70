/*
 * Abstract node holding a fixed integer code; subclasses define how it combines with another node
 * and how it applies a value.
 */
using System;

internal abstract class ValueNode2
{
	private readonly int code;

	private Type type;

	protected ValueNode2(int code)
	{
		this.code = code;
	}

	public abstract ValueNode2 ApplyNode(ValueNode2 node);

	public abstract void ApplyValue(object value);
}
