/*
 * Constructs a tagged bounded shape for a DXF POLYLINE entity. It registers itself in its registry
 * under a decoded key, then adds ten attributes under that same key in the order 1, 10, 3, 6, 2,
 * 4, 5, 7, 8, 9, and finally sets the entity type.
 */
using SelneNo;

[Tag]
internal sealed class PolylineShape3 : BoundedShape
{
	public PolylineShape3()
	{
		this.GetRegistry().Register(StringDecoder.DecodeString(312960871), this);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute1);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute10);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute3);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute6);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute2);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute4);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute5);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute7);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute8);
		AddAttribute(StringDecoder.DecodeString(312960871), Attribute9);
		SetEntityType(DxfEntityType.POLYLINE);
	}
}
