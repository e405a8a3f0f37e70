/*
 * Holds NodeBase2 elements and is built through static factories. The factories return the shared
 * Empty instance for zero-length input, and for null input where the overload allows it.
 * Create(ArgumentList) returns an existing ArgumentList4 as is instead of wrapping it again. For
 * encoding 3 the overrides defer to the base class. Every other encoding writes the items with
 * BinaryWriter2 into an EncodedBlock. The part-creation overrides build a byte sequence, a layout
 * factory and a shape list from the same items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal class ArgumentList4 : ValueCollection2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ArgumentList4 Empty = new ArgumentList4();

	public ArgumentList4()
	{
	}

	public ArgumentList4(NodeBase2 element)
		: base(element)
	{
	}

	public ArgumentList4(NodeBase2 first, NodeBase2 second)
		: base(first, second)
	{
	}

	public ArgumentList4(params NodeBase2[] elements)
		: base(elements)
	{
	}

	public ArgumentList4(ItemList5 items)
		: base(items)
	{
	}

	public ArgumentList4(IReadOnlyCollection<NodeBase2> elements)
		: base(elements)
	{
	}

	internal ArgumentList4(NodeBase2[] elements, bool isFrozen)
		: base(elements, isFrozen)
	{
	}

	/// <summary>
	/// Example: a single list that is already an ArgumentList4 comes back unchanged. Three lists
	/// are concatenated into one unfrozen list.
	/// </summary>
	public static ArgumentList4 Create(ArgumentList[] lists)
	{
		if (lists == null)
		{
			return Empty;
		}
		return lists.Length switch
		{
			0 => Empty, 
			1 => Create(lists[0]), 
			_ => CreateUnfrozen(ArgumentList.Concatenate(lists)), 
		};
	}

	public static ArgumentList4 Create(IReadOnlyCollection<NodeBase2> elements)
	{
		// Zero elements map to the shared Empty rather than a new instance.
		if (elements.Count < 1)
		{
			return Empty;
		}
		return new ArgumentList4(elements);
	}

	public static ArgumentList4 Create(NodeBase2 element)
	{
		return new ArgumentList4(element);
	}

	public static ArgumentList4 Create(NodeBase2 first, NodeBase2 second)
	{
		return new ArgumentList4(first, second);
	}

	/// <summary>
	/// Null is rejected here with ArgumentNullException, while CreateOptional returns null for the
	/// same input.
	/// </summary>
	public static ArgumentList4 Create(NodeBase2[] elements)
	{
		if (elements == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077917248));
		}
		if (elements.Length < 1)
		{
			return Empty;
		}
		return new ArgumentList4(elements);
	}

	public static ArgumentList4 CreateOptional(NodeBase2[] elements)
	{
		if (elements == null)
		{
			return null;
		}
		if (elements.Length < 1)
		{
			return Empty;
		}
		return new ArgumentList4(elements);
	}

	/// <summary>
	/// Any other ArgumentList has its item array passed to the unfrozen constructor.
	/// </summary>
	public static ArgumentList4 Create(ArgumentList list)
	{
		ArgumentList4 result = list as ArgumentList4;
		if (result != null)
		{
			return result;
		}
		return CreateUnfrozen(list.items);
	}

	public static ArgumentList4 Create(ItemList5 items)
	{
		if (items.Count < 1)
		{
			return Empty;
		}
		return new ArgumentList4(items);
	}

	/// <summary>
	/// Zero-length input still maps to Empty, so the unfrozen constructor only sees non-empty
	/// arrays.
	/// </summary>
	internal static ArgumentList4 CreateUnfrozen(NodeBase2[] elements)
	{
		if (elements.Length < 1)
		{
			return Empty;
		}
		return new ArgumentList4(elements, isFrozen: false);
	}

	/// <summary>
	/// Encoding 3 keeps the base form. Other encodings write the items under tag class 0 and tag
	/// number 16.
	/// </summary>
	internal override IFrameSink EncodeTagged(int encoding)
	{
		if (3 == encoding)
		{
			return base.EncodeTagged(encoding);
		}
		return new EncodedBlock(0, 16, BinaryWriter2.WriteInt(2, items));
	}

	/// <summary>
	/// Works like EncodeTagged, but uses the tag class and number the caller supplies.
	/// </summary>
	internal override IFrameSink EncodeTaggedRange(int encoding, int tagClass, int tagNumber)
	{
		if (3 == encoding)
		{
			return base.EncodeTaggedRange(encoding, tagClass, tagNumber);
		}
		return new EncodedBlock(tagClass, tagNumber, BinaryWriter2.WriteInt(2, items));
	}

	internal override ContextRef2 CreateFirstPart()
	{
		return new ByteSequence2(SegmentedBuffer.JoinSegments(GetParts()), false);
	}

	internal override TaggedStructure CreateSecondPart()
	{
		return new LayoutFactory3(this);
	}

	internal override Asn1Collection CreateFourthPart()
	{
		return new ShapeList(false, items);
	}
}
