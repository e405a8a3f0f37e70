/// <summary>
/// Estimates byte sizes by reflection. Primitives come from a fixed table and arrays count as one
/// pointer. Other types sum their instance fields, recursing into value-type fields and counting
/// class fields as one pointer each. No padding or alignment is added, so a struct of int, byte and
/// object gives 4 + 1 + 8 = 13 in a 64-bit process.
/// </summary>
internal sealed class TypeSizeCalculator
{
	public TypeSizeCalculator()
	{
	}

	public static ulong SizeOf<T>(int count)
	{
		// The size is widened to long before it is multiplied by count, so an int's 4 bytes times
		// 1,000 gives 4,000.
		return (ulong)((long)SizeOf(typeof(T)) * count);
	}

	public static int SizeOf(System.Type type)
	{
		if (type.IsPrimitive)
		{
			return PrimitiveSize(type);
		}
		if (type.IsArray)
		{
			return System.IntPtr.Size;
		}
		int size = 0;
		System.Type fieldType;
		System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		foreach (System.Reflection.FieldInfo field in fields)
		{
			fieldType = field.FieldType;
			if (fieldType.IsPrimitive)
			{
				size += PrimitiveSize(fieldType);
			}
			else if (fieldType.IsValueType)
			{
				size += SizeOf(fieldType);
			}
			else if (fieldType.IsClass)
			{
				size += System.IntPtr.Size;
			}
		}
		return size;
	}

	private static int PrimitiveSize(System.Type type)
	{
		if (type == typeof(bool))
		{
			return 1;
		}
		if (type == typeof(byte))
		{
			return 1;
		}
		if (type == typeof(sbyte))
		{
			return 1;
		}
		if (type == typeof(short))
		{
			return 2;
		}
		if (type == typeof(ushort))
		{
			return 2;
		}
		if (type == typeof(int))
		{
			return 4;
		}
		if (type == typeof(uint))
		{
			return 4;
		}
		if (type == typeof(long))
		{
			return 8;
		}
		if (type == typeof(ulong))
		{
			return 8;
		}
		if (type == typeof(float))
		{
			return 4;
		}
		if (type == typeof(double))
		{
			return 8;
		}
		if (type == typeof(char))
		{
			return 2;
		}
		// IntPtr and UIntPtr report IsPrimitive but are not in this table, so they reach this
		// exception.
		throw new System.ArgumentException(StringTable.DecodeString(2109675844));
	}
}
