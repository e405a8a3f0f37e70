/*
 * Serializes one-dimensional arrays of a fixed array type. WriteObject emits an Int32 length and
 * then each element through ObjectSerializer using the declared element type. ReadObject reverses
 * this and treats a negative length as null.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ArrayValueSerializer : IBinarySerializer
{
	private readonly Type arrayType;

	public ArrayValueSerializer(Type type)
	{
		arrayType = type;
	}

	public void WriteObject(object value, BinaryWriter writer)
	{
		if (!(value is Array array))
		{
			// Non-array values, null included, are written as length -1, so ReadObject returns
			// null for them.
			writer.Write(-1);
			return;
		}
		int num = array.Length;
		writer.Write(num);
		if (num > 0)
		{
			Type elementType = arrayType.GetElementType();
			for (int i = 0; i < num; i++)
			{
				ObjectSerializer.WriteObject(array.GetValue(i), elementType, writer);
			}
		}
	}

	public object ReadObject(BinaryReader reader)
	{
		int length = reader.ReadInt32();
		if (length < 0)
		{
			return null;
		}
		List<object> values = new List<object>();
		if (length > 0)
		{
			Type elementType = arrayType.GetElementType();
			for (int i = 0; i < length; i++)
			{
				object value = ObjectSerializer.ReadObject(elementType, reader);
				values.Add(value);
			}
		}
		// Activator with an array type and one int argument builds an array of that length,
		// including length 0.
		Array array = (Array)Activator.CreateInstance(arrayType, values.Count);
		for (int i = 0; i < values.Count; i++)
		{
			array.SetValue(values[i], i);
		}
		return array;
	}
}
