/*
 * Holds a required collection of pairs and an optional collection of tags, and converts between
 * that form and a generic composite; factory methods build instances from objects or source
 * streams.
 */
using System;

internal sealed partial class CompositeSource2 : NodeBase2
{
	private readonly ArgumentList tags;

	private readonly ArgumentList pairs;

	public CompositeSource2(OptionalTag[] tags, DocumentPair[] pairs)
	{
		if (pairs == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077906956));
		}
		// A null or empty tags array leaves the tags field null.
		if (tags != null && tags.Length != 0)
		{
			NodeBase2[] array = tags;
			this.tags = new ValueCollection2(array);
		}
		NodeBase2[] array2 = pairs;
		this.pairs = new ValueCollection2(array2);
	}

	public static CompositeSource2 FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		// An existing instance is returned as is, not wrapped again.
		if (obj is CompositeSource2 result)
		{
			return result;
		}
		return new CompositeSource2(ArgumentList.GetInstance(obj));
	}

	public static CompositeSource2 CreateFromAfy(SourceStream source, bool explicitly)
	{
		return new CompositeSource2(ArgumentList.GetInstance(source, explicitly));
	}

	public static CompositeSource2 CreateFromAfyAlt(SourceStream source, bool explicitly)
	{
		return new CompositeSource2(ArgumentList.GetTaggedInstance(source, explicitly));
	}

	public override AsnObject ToComposite()
	{
		// Capacity 2 covers the tagged tags entry and the pairs entry.
		ItemList5 items = new ItemList5(2);
		items.Add(true, 1, tags);
		items.Add(pairs);
		return new ValueCollection2(items);
	}
}
