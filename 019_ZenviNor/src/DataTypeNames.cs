/*
 * Maps each of four component types to a display name looked up in ResourceStrings2 by id. Any
 * other type throws NotSupportedException, with the type appended to a looked-up message.
 */
using System;

internal sealed class DataTypeNames
{
	public static string GetTypeName(ComponentType type)
	{
		switch (type)
		{
		case ComponentType.UBYTE:
			return ResourceStrings2.GetString(-922798313);
		case ComponentType.SBYTE:
			return ResourceStrings2.GetString(-922798203);
		case ComponentType.UINT16:
			return ResourceStrings2.GetString(-922793782);
		case ComponentType.SINT16:
			return ResourceStrings2.GetString(-922798199);
		default:
			throw new NotSupportedException(ResourceStrings2.GetString(-922793933) + type);
		}
	}
}
