/*
 * Record built from an EmfPlusRecord that adds a route, a sequence number, a byte payload and a
 * Metadata tag, with value equality over all of them. The setters validate the reserved value and
 * the route. Equals and GetHashCode use the same fields, so equal records hash alike.
 */
using System;

internal sealed class RouteRecord : RecordBase2
{
	private Route route;

	private uint sequence;

	private byte[] payload;

	private Metadata tag;

	internal RouteRecord(EmfPlusRecord record)
		: base(record)
	{
	}

	internal override short Reserved()
	{
		return base.Reserved();
	}

	internal override void Reserved(short value)
	{
		// Only zero is accepted; any other value throws before the base is changed.
		switch (value)
		{
		case 0:
			base.Reserved(value);
			break;
		default:
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596892840));
		}
	}

	internal Route Route()
	{
		return route;
	}

	internal void Route(Route value)
	{
		// The route is checked through its string form, and the old route stays in place when
		// validation fails.
		if (!RouteValidator.IsValid(value.ToString()))
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596892831));
		}
		route = value;
	}

	internal uint Sequence()
	{
		return sequence;
	}

	internal void Sequence(uint value)
	{
		sequence = value;
	}

	internal byte[] Payload()
	{
		return payload;
	}

	internal void Payload(byte[] value)
	{
		payload = value;
	}

	internal Metadata Tag()
	{
		return tag;
	}

	internal void Tag(Metadata value)
	{
		tag = value;
	}

	protected bool IsEqualTo(RouteRecord other)
	{
		if (base.IsEqualTo(other) && route.IsEqualTo(other.route) && Sequence() == other.Sequence() && ArrayComparer.AreEqual(Payload(), other.Payload()))
		{
			return object.Equals(Tag(), other.Tag());
		}
		return false;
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
		return IsEqualTo((RouteRecord)obj);
	}

	public override int GetHashCode()
	{
		int hash = ((base.GetHashCode() * 397) ^ route.GetHashCode()) * 397 ^ (int)Sequence();
		int hashCode = hash * 397;
		byte[] bytes = Payload();
		hash = hashCode ^ ((bytes != null) ? ContentHash(bytes) : 0);
		int shifted = hash * 397;
		Metadata currentTag = Tag();
		return shifted ^ ((currentTag != null) ? currentTag.GetHashCode() : 0);
	}

	private static int ContentHash(byte[] bytes)
	{
		int h = 0;
		foreach (byte b in bytes)
		{
			// Payload bytes are hashed by content, which matches the content comparison in
			// IsEqualTo; for example, bytes {1, 2} give 1*31+2 = 33.
			h = unchecked(h * 31 + b);
		}
		return h;
	}
}
