/*
 * Tagged element that is built from a tag number and node, or from another tagged form. FromObject
 * converts a node in order of preference: the same instance, a wrapper over an IPositionHolder, or
 * a SourceStream that has default flags and is constructed. FromObject returns null when none of
 * these applies and throws on null input.
 */
using System;

using ZenbeMex;

internal sealed class TaggedElement : OptionalTag
{
	[Obsolete("Use 'GetInstance' from tagged object instead")]
	public TaggedElement(int tagNo, AsnObject obj)
		: base(tagNo, (NodeBase2)obj)
	{
	}

	private TaggedElement(int tagNo, NodeBase2 obj)
		: base(tagNo, obj)
	{
	}

	internal TaggedElement(OptionalTag seq)
		: base(seq)
	{
	}

	public TaggedElement(IPositionHolder seq)
		: base(seq)
	{
	}

	public static TaggedElement FromObject(NodeBase2 objectToBeConverted)
	{
		if (objectToBeConverted == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077907015));
		}
		TaggedElement tagged = objectToBeConverted as TaggedElement;
		if (tagged != null)
		{
			return tagged;
		}
		IPositionHolder holder = IPositionHolder.GetInstance(objectToBeConverted);
		if (holder != null)
		{
			return new TaggedElement(holder);
		}
		SourceStream source = SourceStream.FromObject(objectToBeConverted);
		if (source != null && source.HasDefaultFlags() && source.IsConstructed())
		{
			// Uses the private constructor, with the stream's row count as the tag number and its
			// raw content as the node.
			return new TaggedElement(source.GetRowCount(), source.GetRawContent());
		}
		return null;
	}
}
