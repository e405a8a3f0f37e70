/*
 * Pairs a required ContainerInfo with an optional OrderedMap2. ToEncodable turns them into a
 * ValueCollection2, passing one node or two depending on whether the second is set. The static
 * factories build the primary part through ArgumentList.
 */
using System;

internal sealed class EncodableHolder : NodeBase2
{
	private readonly ContainerInfo _primary;

	private readonly OrderedMap2 _secondary;

	public EncodableHolder(ContainerInfo primary)
		: this(primary, null)
	{
	}

	public EncodableHolder(ContainerInfo primary, OrderedMap2 secondary)
	{
		// A null primary throws at once, so every holder has a primary part.
		_primary = primary ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926769));
		_secondary = secondary;
	}

	public static EncodableHolder FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		// An existing holder is returned as is, and null input gives null rather than a wrapper.
		if (obj is EncodableHolder result)
		{
			return result;
		}
		return new EncodableHolder(ArgumentList.GetInstance(obj));
	}

	public static EncodableHolder FromSource(SourceStream source, bool isExplicit)
	{
		return new EncodableHolder(ArgumentList.GetInstance(source, isExplicit));
	}

	public static EncodableHolder FromSourceVariant(SourceStream source, bool isExplicit)
	{
		return new EncodableHolder(ArgumentList.GetInstanceVariant(source, isExplicit));
	}

	public ContainerInfo GetPrimary()
	{
		return _primary;
	}

	public OrderedMap2 GetSecondary()
	{
		return _secondary;
	}

	public override AsnObject ToEncodable()
	{
		if (_secondary != null)
		{
			return new ValueCollection2((NodeBase2)_primary, (NodeBase2)_secondary);
		}
		return new ValueCollection2((NodeBase2)_primary);
	}
}
