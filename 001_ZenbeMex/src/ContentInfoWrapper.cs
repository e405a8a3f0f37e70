/*
 * Wraps a PackageDescriptor with an optional Asn1Collection and encodes both as an AsnObject
 * sequence. The mode header is set from whether the collection is present, so it always matches
 * the encoded shape. GetInstance returns an existing wrapper unchanged and otherwise builds one
 * from a descriptor parsed out of the input.
 */
using System;

internal sealed class ContentInfoWrapper : NodeBase2
{
	private readonly HeaderBlock mode;

	private readonly PackageDescriptor content;

	private readonly Asn1Collection extra;

	public ContentInfoWrapper(PackageDescriptor descriptor)
		: this(descriptor, (Asn1Collection)null)
	{
	}

	public ContentInfoWrapper(PackageDescriptor descriptor, Asn1Collection collection)
	{
		// The mode is fixed here: ewhb when no collection is given, ewhd otherwise.
		mode = ((collection == null) ? HeaderBlock.ewhb : HeaderBlock.ewhd);
		content = descriptor ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925520));
		extra = collection;
	}

	public static ContentInfoWrapper GetInstance(object value)
	{
		if (value == null)
		{
			// A null input yields null rather than throwing.
			return null;
		}
		if (value is ContentInfoWrapper result)
		{
			return result;
		}
		return new ContentInfoWrapper(ArgumentList.amml(value));
	}

	public static ContentInfoWrapper GetInstance(SourceStream source, bool explicitTag)
	{
		return new ContentInfoWrapper(ArgumentList.amml(source, explicitTag));
	}

	public static ContentInfoWrapper GetInstanceFromAlternate(SourceStream source, bool explicitTag)
	{
		return new ContentInfoWrapper(ArgumentList.ammm(source, explicitTag));
	}

	public HeaderBlock GetMode()
	{
		return mode;
	}

	public PackageDescriptor GetContent()
	{
		return content;
	}

	public Asn1Collection GetExtra()
	{
		return extra;
	}

	public override AsnObject ToAsn1()
	{
		ItemList5 items = new ItemList5(3);
		items.eivr(mode);
		items.eivr(content);
		// The collection is encoded as a third item only when it is present, so a wrapper built
		// from a descriptor alone encodes two items.
		if (extra != null)
		{
			items.eivr(new PolyLinePath(false, 1, extra));
		}
		return new NodeCollection2(items);
	}
}
