/*
 * Holds a ResourceKey2 paired with a ByteSource2. The pair is built from a two-element argument
 * list, from a stream, or directly from the two parts. ToPrimitive turns it back into a two-item
 * ValueCollection2.
 */
using System;

internal sealed class TwoPartSequence : NodeBase2
{
	private readonly ResourceKey2 first;

	private readonly ByteSource2 second;

	[Obsolete("Use 'GetInstance' instead")]
	public TwoPartSequence(ArgumentList list)
	{
		int count = list.Count;
		// Any count other than two throws, with the actual count appended to the message.
		if (count != 2)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077957048));
		}
		first = ResourceKey2.GetInstance(list[0]);
		second = ByteSource2.GetInstance(list[1]);
	}

	public TwoPartSequence(ResourceKey2 first, ByteSource2 second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077957051));
		}
		this.first = first;
		if (second == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077957006));
		}
		this.second = second;
	}

	/// <summary>
	/// Null gives null, and an existing instance is returned as is. Anything else goes through
	/// ArgumentList and the two-element check.
	/// </summary>
	public static TwoPartSequence FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is TwoPartSequence result)
		{
			return result;
		}
		return new TwoPartSequence(ArgumentList.FromObject(obj));
	}

	public static TwoPartSequence CreateFromParts(SourceStream stream, bool explicitTag)
	{
		return new TwoPartSequence(ArgumentList.FromStream(stream, explicitTag));
	}

	/// <summary>
	/// Differs from CreateFromParts only in how ArgumentList reads the stream.
	/// </summary>
	public static TwoPartSequence CreateFromEncoding(SourceStream stream, bool explicitTag)
	{
		return new TwoPartSequence(ArgumentList.ReadFromStream(stream, explicitTag));
	}

	public ResourceKey2 GetFirst()
	{
		return first;
	}

	public ByteSource2 GetSecond()
	{
		return second;
	}

	public override AsnObject ToPrimitive()
	{
		return new ValueCollection2(first, second);
	}
}
