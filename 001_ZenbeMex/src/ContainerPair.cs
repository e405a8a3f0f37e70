/*
 * Holds a required ResourceKey2 and an optional NodeBase2, built either directly or from an
 * ArgumentList of one or two entries. Combine turns the pair into a ValueCollection2 with one or
 * two items, primary first.
 */
using System;

internal sealed class ContainerPair : NodeBase2
{
	private readonly ResourceKey2 primary;

	private readonly NodeBase2 secondary;

	private ContainerPair(ArgumentList arguments)
	{
		// Entry 0 is converted through ResourceKey2.eocj and entry 1, when present, is kept as is;
		// zero or three entries throw ArgumentException with the count appended to the message.
		int count = arguments.Count;
		if (count < 1 || count > 2)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077952626));
		}
		primary = ResourceKey2.eocj(arguments[0]);
		if (arguments.Count > 1)
		{
			secondary = arguments[1];
		}
	}

	public ContainerPair(ResourceKey2 primary)
		: this(primary, null)
	{
	}

	public ContainerPair(ResourceKey2 primary, NodeBase2 secondary)
	{
		this.primary = primary ?? throw new ArgumentNullException(StringTable2.Lookup(-2077952581));
		this.secondary = secondary;
	}

	public static ContainerPair FromObject(object value)
	{
		// A null input gives null, and an existing ContainerPair is returned as the same instance.
		if (value == null)
		{
			return null;
		}
		if (value is ContainerPair result)
		{
			return result;
		}
		return new ContainerPair(ArgumentList.amml(value));
	}

	public static ContainerPair FromArgumentSource(SourceStream source, bool explicitly)
	{
		return new ContainerPair(ArgumentList.amml(source, explicitly));
	}

	public static ContainerPair FromArgumentSourceRaw(SourceStream source, bool explicitly)
	{
		return new ContainerPair(ArgumentList.ammm(source, explicitly));
	}

	public ResourceKey2 Primary()
	{
		return primary;
	}

	public NodeBase2 Secondary()
	{
		return secondary;
	}

	public override AsnObject Combine()
	{
		if (secondary != null)
		{
			return new ValueCollection2(primary, secondary);
		}
		return new ValueCollection2(primary);
	}
}
