/*
 * Holds a pair of ArgbColor3 values that are never null: the constructor goes through the setters,
 * so a null throws ArgumentNullException at construction and on any later set.
 */
using System;

internal sealed class EndpointPair
{
	private ArgbColor3 first;

	private ArgbColor3 second;

	public EndpointPair(ArgbColor3 first, ArgbColor3 second)
	{
		First(first);
		Second(second);
	}

	public ArgbColor3 First()
	{
		return first;
	}

	public void First(ArgbColor3 value)
	{
		if (value == null)
		{
			throw new ArgumentNullException("value");
		}
		first = value;
	}

	public ArgbColor3 Second()
	{
		return second;
	}

	public void Second(ArgbColor3 value)
	{
		if (value == null)
		{
			throw new ArgumentNullException("value");
		}
		second = value;
	}
}
