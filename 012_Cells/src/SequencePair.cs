/*
 * Holds two optional ElementSet values, left and right, built from a parsed ElementSet, from two
 * item lists, or through FromSource. GetIdentity writes left with 0 and right with 1.
 */
using System;
using System.Collections;

internal sealed class SequencePair : SerializableBase
{
	public SequencePair(ElementSet set)
	{
		// Routes each element by its GetCount value: 0 fills left, 1 fills right, and any other
		// value is skipped; a repeated number overwrites the earlier element.
		foreach (Source source in set)
		{
			int num = (int)source.GetCount();

			switch (num)
			{
			case 0:
				this.left = ElementSet.FromAsn1Object(source, false);
				continue;
			case 1:
				this.right = ElementSet.FromAsn1Object(source, false);
				continue;
			}
		}
	}

	public SequencePair(IList left, IList right)
	{
		// A null list leaves that side null, and every item must be a jjr or the cast in
		// CreateSequence throws.
		if (left != null)
		{
			this.left = this.CreateSequence(left);
		}
		if (right != null)
		{
			this.right = this.CreateSequence(right);
		}
	}

	public static SequencePair FromSource(object source)
	{
		// Returns null or an existing SequencePair as is, wraps an ElementSet, and throws
		// ArgumentException for anything else.
		if (source != null && !(source is SequencePair))
		{
			if (source is ElementSet)
			{
				return new SequencePair((ElementSet)source);
			}
			throw new ArgumentException("Can't convert " + StreamUtil.GetTypeName(source), "value");
		}
		return (SequencePair)source;
	}

	private DerSequence CreateSequence(IList items)
	{
		jjr[] array = new jjr[items.Count];
		for (int i = 0; i < items.Count; i++)
		{
			array[i] = (jjr)items[i];
		}
		SerializableBase[] array2 = array;
		return new DerSequence(array2);
	}

	public ElementSet Left()
	{
		return this.left;
	}

	public ElementSet Right()
	{
		return this.right;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		// left goes in with 0 and right with 1, the same numbers the ElementSet constructor
		// dispatches on.
		collection.xgz(false, 0, this.left);
		collection.xgz(false, 1, this.right);
		return new DerSequence(collection);
	}

	private ElementSet left;

	private ElementSet right;
}
