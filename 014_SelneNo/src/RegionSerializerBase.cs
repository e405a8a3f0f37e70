/*
 * Binary serializer that reads a StringFormat object and registers a surrogate for that type. The
 * surrogate stores a StringFormat as one byte-array entry under a table key, filled with the
 * output of the serializer resolved for StringFormat. Loading reads the same key and deserializes
 * from those bytes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SelneNo;

internal class RegionSerializerBase : BinarySerializerBase, ISerializer
{
	public RegionSerializerBase()
	{
		this.RegisterSurrogate<StringFormat>(new RegionSerializerBase.StringFormatSurrogate());
	}

	public object Deserialize(BinaryReader reader)
	{
		return this.ReadObject(reader, typeof(StringFormat));
	}

	private sealed class StringFormatSurrogate : ISerializationSurrogate
	{
		public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			StringFormat format = obj as StringFormat;
			// Objects that are not StringFormat add nothing to info.
			if (format == null)
			{
				return;
			}
			using (MemoryStream stream = new MemoryStream())
			{
				SerializerRegistry2.ResolveSerializer(typeof(StringFormat)).Serialize(format, new BinaryWriter(stream));
				info.AddValue(StringTable.GetString(1522912040), stream.ToArray());
			}
		}

		public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			byte[] data = info.GetValue(StringTable.GetString(1522912040), typeof(byte[])) as byte[];
			// A null or non-byte-array value gives null instead of an object.
			if (data == null)
			{
				return null;
			}
			Stream stream = new MemoryStream(data);
			try
			{
				return SerializerRegistry2.ResolveSerializer(typeof(StringFormat)).Deserialize(new BinaryReader(stream));
			}
			finally
			{
				((IDisposable)stream).Dispose();
			}
		}
	}
}
