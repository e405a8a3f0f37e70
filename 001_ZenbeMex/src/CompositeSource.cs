/*
 * Holds a primary resource key and an array of names, either of which may be null but not both,
 * and encodes them as a two-entry collection. The factory methods build instances from an
 * arbitrary object or a source stream through ArgumentList helpers. BuildCompressedContent always
 * writes the primary part first and the part list second.
 */
using System;

internal sealed class CompositeSource : NodeBase2
{
	private readonly ResourceKey2 primaryPart;
	private readonly GeneralName[] parts;

	public CompositeSource(ResourceKey2 primaryPart)
		: this(primaryPart, (GeneralName[])null)
	{
	}

	public CompositeSource(GeneralName[] parts)
		: this((ResourceKey2)null, parts)
	{
	}

	public CompositeSource(ResourceKey2 primaryPart, GeneralName[] parts)
	{
		// Passing both values as null throws, so every instance holds at least one part.
		if (primaryPart == null && parts == null)
			throw new ArgumentException(StringTable2.Lookup(-2077952550));

		this.primaryPart = primaryPart;
		this.parts = parts;
	}

	public static CompositeSource FromObject(object value)
	{
		if (value == null)
			return null;

		// An existing instance is returned unchanged, so converting twice does not wrap it again.
		CompositeSource source = value as CompositeSource;
		if (source != null)
			return source;

		return new CompositeSource(ArgumentList.amml(value));
	}

	public static CompositeSource FromSource(SourceStream source, bool isExplicit)
	{
		return new CompositeSource(ArgumentList.amml(source, isExplicit));
	}

	public static CompositeSource FromSourceAlt(SourceStream source, bool isExplicit)
	{
		return new CompositeSource(ArgumentList.ammm(source, isExplicit));
	}

	public ResourceKey2 GetPrimaryPart()
	{
		return primaryPart;
	}

	public GeneralName[] GetPartList()
	{
		// The stored array itself is returned, so changes a caller makes to it also change this
		// instance's encoded output.
		return parts;
	}

	public override AsnObject BuildCompressedContent()
	{
		// Both entries are added in this order whether or not either value is null, so readers can
		// rely on their positions.
		ItemList5 items = new ItemList5(2);
		items.eivt(primaryPart);
		// Array covariance lets the name array be passed as its base node type without copying.
		NodeBase2[] descriptors = parts;
		items.eivt(ValueCollection2.FromNullableDescriptors(descriptors));
		return new ValueCollection2(items);
	}
}
