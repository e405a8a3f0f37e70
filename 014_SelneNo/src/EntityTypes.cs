/*
 * Maps object type names to other strings, maps entity type codes to new entity instances, and
 * turns dimension entities into their child. GetTypeName tests one name against a fixed chain of
 * decoded strings. CreateEntity builds one of three entity classes, and ResolveEntity passes
 * dimension entities to their CreateChild method.
 */
using SelneNo;

[Tag]
public static class EntityTypes
{
	public static string GetTypeName(DxfObject objectType)
	{
		// The tests run in order and the first equal string wins. In two cases different inputs
		// give the same result, so the mapping cannot be reversed.
		string name = objectType.bhdi.Value;
		if (name == StringDecoder.DecodeString(312936133))
			return StringDecoder.DecodeString(312963085);
		if (name == StringDecoder.DecodeString(312936152))
			return StringDecoder.DecodeString(312961141);
		if (name == StringDecoder.DecodeString(312961498))
			return StringDecoder.DecodeString(312935512);
		if (name == StringDecoder.DecodeString(312936175))
			return StringDecoder.DecodeString(312963898);
		if (name == StringDecoder.DecodeString(312936163))
			return StringDecoder.DecodeString(312962359);
		if (name == StringDecoder.DecodeString(312936090))
			return StringDecoder.DecodeString(312961040);
		if (name == StringDecoder.DecodeString(312936073))
			return StringDecoder.DecodeString(312961132);
		if (name == StringDecoder.DecodeString(312936111))
			return StringDecoder.DecodeString(312961141);
		if (name == StringDecoder.DecodeString(312936180))
			return StringDecoder.DecodeString(312960060);
		if (name == StringDecoder.DecodeString(312936118))
			return StringDecoder.DecodeString(312960945);
		if (name == StringDecoder.DecodeString(312715123))
			return StringDecoder.DecodeString(312964258);
		if (name == StringDecoder.DecodeString(312936096))
			return StringDecoder.DecodeString(312962359);
		if (name == StringDecoder.DecodeString(312962974))
			return StringDecoder.DecodeString(312962635);
		if (name == StringDecoder.DecodeString(312713335))
			return StringDecoder.DecodeString(312963424);
		// A name that matches none of the fourteen tests gives string.Empty, not null.
		return string.Empty;
	}

	public static StyledElement CreateEntity(DxfEntityType dwgModeType)
	{
		switch (dwgModeType)
		{
			case DxfEntityType.DIMENSION:
				return new ChildObjectFactory();
			case DxfEntityType.VERTEX:
				return new LorriVanntity();
			case DxfEntityType.POLYLINE:
				return new RecordHandlerRegistry();
			default:
				// Any other entity type gives null, so callers must check the result.
				return null;
		}
	}

	public static StyledElement ResolveEntity(StyledElement dimensionEntity)
	{
		if (dimensionEntity.Mode() == DxfEntityType.DIMENSION)
		{
			// The explicit cast throws InvalidCastException if an entity reports DIMENSION mode
			// but is not a ChildObjectFactory.
			return ((ChildObjectFactory)dimensionEntity).CreateChild();
		}
		return dimensionEntity;
	}
}
