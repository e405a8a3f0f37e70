/*
 * Key that extends the base style comparison with a channel and a filter. Two keys are equal only
 * when they have the same runtime type, IsSameAs holds, and both members match by object.Equals,
 * where two nulls count as equal.
 */
using System;

internal sealed class ChannelKey : StyleBase2
{
	private GridBox channel;
	private PairSize filter;
	internal GridBox GetChannel() => channel;
	internal void SetChannel(GridBox value) => channel = value;
	internal PairSize GetFilter() => filter;
	internal void SetFilter(PairSize value) => filter = value;
	protected bool IsEqualTo(ChannelKey other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}
		if (!object.Equals(channel, other.channel))
		{
			return false;
		}
		return object.Equals(filter, other.filter);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((ChannelKey)obj);
	}

	public override int GetHashCode()
	{
		// Mixes the base hash, the channel and the filter with a 397 multiplier. A null member
		// contributes 0, which is consistent with Equals treating two nulls as equal.
		int hash = base.GetHashCode() * 397;
		int channelHash;
		if (channel != null)
		{
			channelHash = channel.GetHashCode();
		}
		else
		{
			channelHash = 0;
		}
		return (hash ^ channelHash) * 397 ^ (filter != null ? filter.GetHashCode() : 0);
	}
}
