/*
 * Registers a surrogate so that StringFormat values pass through the serializer as one byte array.
 * The format is written into memory with the registry's StringFormat formatter and stored under a
 * fixed key. It is read back from that key the same way.
 */
using System.IO;
using System.Runtime.Serialization;

using Aspose.PSD;

/// <summary>
/// Serializer that handles <see cref="StringFormat"/> values through a surrogate.
/// </summary>
internal class StringFormatSerializer : ObjectSerializerBase, IBinarySerializer
{
	#region Private NestedTypes 

	/// <summary>
	/// The constructor registers this surrogate for StringFormat.
	/// </summary>
	private sealed class StringFormatSurrogate : ISerializationSurrogate
	{
		#region Constructors 

		public StringFormatSurrogate()
		{
		}

		#endregion

		#region Methods 

		public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			StringFormat stringFormat = obj as StringFormat;
			if (stringFormat == null)
			{
				// Objects that are not a StringFormat add nothing to info.
				return;
			}

			using (MemoryStream stream = new MemoryStream())
			{
				FormatterRegistry.Resolve(typeof(StringFormat)).WriteObject(stringFormat, new BinaryWriter(stream));

				info.AddValue(StringTable.DecodeString(2109623907), stream.ToArray());
			}
		}

		public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			// Reads the key that GetObjectData wrote. A stored value that is null or not a byte
			// array gives null instead of a format.
			byte[] data = info.GetValue(StringTable.DecodeString(2109623907), typeof(byte[])) as byte[];
			if (data == null)
			{
				return null;
			}

			using (Stream stream = new MemoryStream(data))
			{
				return FormatterRegistry.Resolve(typeof(StringFormat)).ReadObject(new BinaryReader(stream));
			}
		}

		#endregion
	}

	#endregion

	#region Constructors 

	/// <summary>
	/// Initializes a new instance of the <see cref="StringFormatSerializer"/> class.
	/// </summary>
	public StringFormatSerializer()
	{
		this.RegisterSurrogate<StringFormat>(new StringFormatSurrogate());
	}

	#endregion

	#region Methods 

	/// <summary>
	/// Reads a string format.
	/// </summary>
	public object ReadObject(BinaryReader reader)
	{
		// This overload reads a StringFormat.
		return ReadObject(reader, typeof(StringFormat));
	}

	#endregion
}
