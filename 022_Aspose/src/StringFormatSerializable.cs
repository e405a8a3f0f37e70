/*
 * Registers a serialization surrogate for StringFormat. Saving writes the format with the
 * serializer that TypeSerializerRegistry returns for StringFormat into a memory stream and stores
 * the resulting bytes under one key. Restoring reads those bytes back and passes them through the
 * same registry's serializer to rebuild the object.
 */
using System.IO;
using System.Runtime.Serialization;
using Aspose.PSD;
internal class StringFormatSerializable: ImageAttributesBase, ISerializer
{
    public StringFormatSerializable()
    {
        this.twg<StringFormat>(new StringFormatSurrogate());
    }
    private sealed class StringFormatSurrogate: ISerializationSurrogate
    {
        public StringFormatSurrogate()
        {
        }
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            StringFormat format = obj as StringFormat;
            if (format == null)
            {
                // Objects that are not a StringFormat add no value to the SerializationInfo.
                return;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                TypeSerializerRegistry.xyd(typeof(StringFormat)).Serialize(format, new BinaryWriter(stream));
                info.AddValue(StringTable.szd(1625599378), stream.ToArray());
            }
        }
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            byte[] array = info.GetValue(StringTable.szd(1625599378), typeof(byte[])) as byte[];
            if (array == null)
            {
                // When the stored bytes are missing or not a byte array, null is returned instead
                // of an object.
                return null;
            }
            Stream input = new MemoryStream(array);
            // The memory stream is disposed once the serializer has rebuilt the object from it.
            using (input)
            {
                return TypeSerializerRegistry.xyd(typeof(StringFormat)).Serialize(new BinaryReader(input));
            }
        }
    }
}
