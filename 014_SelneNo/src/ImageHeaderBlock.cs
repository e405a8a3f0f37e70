/*
 * Stores a PSD resource with id 1064 that holds a version and an aspect ratio. Only these two
 * properties take part in JSON serialization.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ImageHeaderBlock : PsdResource
{
	private int version;

	private double aspectRatio;

	[JsonConstructor]
	public ImageHeaderBlock()
	{
		SetId(1064);
	}

	public override int GetDataSize()
	{
		// 4 bytes for the Int32 version plus 8 for the double, both written big-endian in
		// WriteContent.
		return 12;
	}

	public override int __nfa74e152abbf41e67f20c2b3()
	{
		return 8;
	}

	[JsonProperty]
	public int Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	[JsonProperty]
	public double AspectRatio
	{
		get
		{
			return aspectRatio;
		}
		set
		{
			aspectRatio = value;
		}
	}

	protected override void WriteContent(StreamContainer container)
	{
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes(Version));
		container.Write(ByteOrderConverter.DoubleToBigEndianBytes(AspectRatio));
	}
}
