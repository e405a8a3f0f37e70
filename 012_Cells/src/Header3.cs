/*
 * Reads and writes a sequence-shaped record made of three required leading parts followed by up to
 * nine optional tagged parts. FromObject either passes an existing instance through or parses an
 * ElementSet with the private sequence constructor. That constructor routes each tagged element to
 * one field by its tag number. GetIdentity rebuilds a DerSequence with the same positions and tag
 * numbers, so the parsing and encoding code must stay in step.
 */
using System;

internal sealed class Header3 : SerializableBase
{
	private readonly Header root;
	private readonly AreaReference first;
	private readonly AreaReference second;
	private readonly IsoDateTimeValue borders;
	private readonly Algorithm fill;
	private readonly BlobValue margin;
	private readonly BlobValue padding;
	private readonly BlobValue shadow;
	private readonly BlobValue outline;
	private readonly BlobValue glow;
	private readonly ItemCollection textStyle;
	private readonly ElementSet children;
	public static readonly int KindLeaf = 1;
	public static readonly int KindBranch = 2;
	public static readonly AreaReference DefaultReference = new AreaReference(AlternateKey.Create(new DerSequence()));

	/// <summary>
	/// 构造函数.
	/// </summary>
	/// <param name="sequence">预存的数据.</param>
	private Header3(ElementSet sequence)
	{
		// Positions 0 to 2 are read unconditionally, so the sequence needs at least three
		// elements.
		root = Header.GetInstance(sequence[0]);
		first = AreaReference.GetInstance(sequence[1]);
		second = AreaReference.GetInstance(sequence[2]);
		// Everything after position 2 is optional and may come in any order. The value GetCount
		// returns picks the field, so tag 2 fills margin and tag 8 fills children. A repeated tag
		// overwrites the earlier value, and an unknown tag such as 9 throws ArgumentException with
		// the tag appended to the message.
		for (int index = 3; index < sequence.Count(); index++)
		{
			Source element = (Source)sequence[index];
			switch (element.GetCount())
			{
				case 0:
					borders = IsoDateTimeValue.FromValue(element, true);
					break;
				case 1:
					fill = Algorithm.CreateFromTagged(element, true);
					break;
				case 2:
					margin = BlobValue.FromObject(element, true);
					break;
				case 3:
					padding = BlobValue.FromObject(element, true);
					break;
				case 4:
					shadow = BlobValue.FromObject(element, true);
					break;
				case 5:
					outline = BlobValue.FromObject(element, true);
					break;
				case 6:
					glow = BlobValue.FromObject(element, true);
					break;
				case 7:
					textStyle = ItemCollection.FromSource(element, true);
					break;
				case 8:
					children = ElementSet.FromAsn1Object(element, true);
					break;
				default:
					throw new System.ArgumentException(StringPool.Lookup(-188233532) + element.GetCount().ToString(), StringPool.Lookup(-188232723));
			}
		}
	}

	/// <summary>
	/// 构造函数.
	/// </summary>
	private Header3(Header rootValue, AreaReference firstValue, AreaReference secondValue)
	{
		// All nine optional fields stay null here.
		root = rootValue;
		first = firstValue;
		second = secondValue;
	}

	/// <summary>
	/// Null matches neither type check, so it reaches the final throw like any other unsupported
	/// input.
	/// </summary>
	public static Header3 FromObject(object obj)
	{
		if (obj is Header3)
		{
			return (Header3)obj;
		}
		if (obj is ElementSet)
		{
			return new Header3((ElementSet)obj);
		}
		throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188232714));
	}

	public Header GetRoot()
	{
		return root;
	}

	public AreaReference GetFirst()
	{
		return first;
	}

	public AreaReference GetSecond()
	{
		return second;
	}

	public IsoDateTimeValue GetBorders()
	{
		return borders;
	}

	public Algorithm GetFill()
	{
		return fill;
	}

	public BlobValue GetMargin()
	{
		return margin;
	}

	public BlobValue GetPadding()
	{
		return padding;
	}

	public BlobValue GetShadow()
	{
		return shadow;
	}

	public BlobValue GetOutline()
	{
		return outline;
	}

	public BlobValue GetGlow()
	{
		return glow;
	}

	public ItemCollection GetTextStyle()
	{
		return textStyle;
	}

	public IdentifiedValue[] GetChildren()
	{
		// The children tag was absent, so there is nothing to parse. If the tag is present but its
		// set is empty, the method returns an empty array instead.
		if (children == null)
		{
			return null;
		}
		// A fresh array is built and each element is parsed again on every call.
		IdentifiedValue[] result = new IdentifiedValue[children.Count()];
		for (int index = 0; index < result.Length; index++)
		{
			result[index] = IdentifiedValue.Parse(children[index]);
			continue;
		}
		return result;
	}

	public override Asn1Object GetIdentity()
	{
		// The fixed parts go first, in the order the parsing constructor reads them, and each
		// optional field is then added under the tag number it is parsed from.
		SerializableBase[] items = new SerializableBase[3];
		items[0] = root;
		items[1] = first;
		items[2] = second;
		ElementCollection collection = new ElementCollection(items);
		collection.AddTagged(true, 0, borders);
		collection.AddTagged(true, 1, fill);
		collection.AddTagged(true, 2, margin);
		collection.AddTagged(true, 3, padding);
		collection.AddTagged(true, 4, shadow);
		collection.AddTagged(true, 5, outline);
		collection.AddTagged(true, 6, glow);
		collection.AddTagged(true, 7, textStyle);
		collection.AddTagged(true, 8, children);
		return new DerSequence(collection);
	}
}
