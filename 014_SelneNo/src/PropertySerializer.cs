/*
 * Writes an object's registered properties to a binary stream and reads them back into a
 * container. The layout is a presence flag, an int32 count of length-prefixed properties, that
 * many int64 lengths, then the property values in registration order. On read, length-prefixed
 * values are skipped and registered for lazy loading. Writer and reader must register the same
 * properties in the same order, and writing needs a seekable stream.
 */
using System;
internal sealed class PropertySerializer : IBinarySerializer
{
	private readonly global::System.Type targetType;
	private readonly global::System.Collections.Generic.List<PropertySerializer.PropertyEntry> entries;
	public PropertySerializer(System.Type targetType)
	{
		this.targetType = targetType;
		this.entries = new global::System.Collections.Generic.List<PropertySerializer.PropertyEntry>();
	}
	public void AddProperty(global::System.Reflection.PropertyInfo property)
	{
		PropertySerializer.PropertyEntry entry = new PropertySerializer.PropertyEntry();
		entry.SetProperty(property);
		// Proxiable properties get a recorded length so the reader can skip them.
		entry.SetLengthPrefixed(ProxyTypeFactory.IsProxiable(property));
		this.entries.Add(entry);
	}
	public void WriteObject(object value, System.IO.BinaryWriter writer)
	{
		writer.Write(value != null);
		if (value == null)
		{
			return;
		}
		int count = 0;
		foreach (PropertySerializer.PropertyEntry entry in this.entries)
		{
			if (entry.IsLengthPrefixed())
			{
				count++;
			}
		}
		long countPosition = writer.BaseStream.Position;
		writer.Write(count);
		if (count > 0)
		{
			// Reserves eight bytes per length now; they are overwritten once the sizes are known.
			for (int i = 0; i < count; i++)
			{
				writer.Write(0L);
			}
		}
		long[] lengths = new long[count];
		count = 0;
		foreach (PropertySerializer.PropertyEntry entry in this.entries)
		{
			object propertyValue = entry.GetProperty().GetValue(value, null);
			Type propertyType = entry.GetProperty().PropertyType;
			if (entry.IsLengthPrefixed())
			{
				long start = writer.BaseStream.Position;
				ObjectSerializer.WriteObject(propertyValue, propertyType, writer);
				lengths[count++] = writer.BaseStream.Position - start;
			}
			else if (entry.GetProperty().CanWrite)
			{
				ObjectSerializer.WriteObject(propertyValue, propertyType, writer);
			}
		}
		long endPosition = writer.BaseStream.Position;
		if (count > 0)
		{
			// Skips the four-byte count; with the count at offset 1, the lengths start at offset
			// 5.
			writer.BaseStream.Position = countPosition + 4L;
			for (int i = 0; i < count; i++)
			{
				writer.Write(lengths[i]);
			}
			// Restores the end position so later writes append after this object.
			writer.BaseStream.Position = endPosition;
		}
	}
	public object ReadObject(System.IO.BinaryReader reader)
	{
		if (!reader.ReadBoolean())
		{
			return null;
		}
		int num = reader.ReadInt32();
		// Each length takes eight bytes, so with 40 bytes left the count may be at most 5.
		if (num < 0 || num > (reader.BaseStream.Length - reader.BaseStream.Position) / 8L)
		{
			throw new System.IO.InvalidDataException();
		}
		long[] array = new long[num];
		int i;
		for (i = 0; i < num; i++)
		{
			array[i] = reader.ReadInt64();
		}
		IElementContainer container = ContainerFactory.Create(this.targetType, reader);
		num = 0;
		foreach (PropertySerializer.PropertyEntry current in this.entries)
		{
			global::System.Type propertyType = current.GetProperty().PropertyType;
			if (current.IsLengthPrefixed())
			{
				long position = reader.BaseStream.Position;
				// Rejects a negative length or one that runs past the end of the stream.
				if (num >= array.Length || array[num] < 0L || array[num] > reader.BaseStream.Length - position)
				{
					throw new System.IO.InvalidDataException();
				}
				// Records where the value starts, then jumps over it by its stored length.
				container.RegisterLazyProperty(current.GetProperty().Name, reader.BaseStream.Position, propertyType);
				reader.BaseStream.Position = position + array[num++];
			}
			else if (current.GetProperty().CanWrite)
			{
				object value = ObjectSerializer.ReadObject(propertyType, reader);
				current.GetProperty().SetValue(container, value, null);
			}
		}
		return container;
	}
	private sealed class PropertyEntry
	{
		private global::System.Reflection.PropertyInfo property;
		private bool lengthPrefixed;
		public global::System.Reflection.PropertyInfo GetProperty()
		{
			return this.property;
		}
		public void SetProperty(global::System.Reflection.PropertyInfo property)
		{
			this.property = property;
		}
		public bool IsLengthPrefixed()
		{
			return this.lengthPrefixed;
		}
		public void SetLengthPrefixed(bool lengthPrefixed)
		{
			this.lengthPrefixed = lengthPrefixed;
		}
	}
}
