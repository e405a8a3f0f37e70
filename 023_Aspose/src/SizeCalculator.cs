/*
 * Estimates byte sizes by reflection. Primitives come from a fixed table, arrays and class-typed
 * fields count as one pointer, and other types sum their instance fields, recursing into
 * value-type fields. Padding and object headers are never added.
 */
using System;
using System.Reflection;

internal sealed class SizeCalculator
{
	public SizeCalculator()
	{
	}

	public static ulong SizeOfArray<T>(int count)
	{
      // The per-element size is multiplied by count. For example, a struct with an int and a
      // double measures 12, so 10 elements give 120.
      return (ulong)((long)SizeCalculator.SizeOfType(typeof(T)) * count);
	}

	public static int SizeOfType(Type type)
	{
      if (type.IsPrimitive)
      {
         return SizeCalculator.SizeOfPrimitive(type);
      }
      if (type.IsArray)
      {
         return IntPtr.Size;
      }
      int num = 0;
      foreach (FieldInfo fieldInfo in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
      {
         Type fieldType = fieldInfo.FieldType;
         if (fieldType.IsPrimitive)
         {
            num += SizeCalculator.SizeOfPrimitive(fieldType);
         }
         else if (fieldType.IsValueType)
         {
            num += SizeCalculator.SizeOfType(fieldType);
         }
         else if (fieldType.IsClass)
         {
            // Fields that are neither value types nor classes, such as interface-typed ones, add
            // nothing.
            num += IntPtr.Size;
         }
      }
      return num;
	}

	private static int SizeOfPrimitive(Type type)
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
		// Primitives missing from this table, such as IntPtr, throw here.
		throw new ArgumentException(ResourceCache.Lookup(596800620));
	}
}
