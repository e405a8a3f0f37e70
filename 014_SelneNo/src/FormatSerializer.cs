/*
 * Serializes StringFormat values through a surrogate that stores the bytes written by the
 * registered StringFormat converter as a byte array named Dump, and reads them back the same way.
 */
using System.IO;
using System.Runtime.Serialization;
using SelneNo;

internal class FormatSerializer : ObjectSerializer2, IBinarySerializer
{
    public FormatSerializer()
    {
        this.RegisterSurrogate<StringFormat>(new StringFormatSurrogate());
    }

    public object ReadObject(BinaryReader reader)
    {
        return this.ReadObject(reader, typeof(StringFormat));
    }

    #region Nested type: StringFormatSurrogate

    private sealed class StringFormatSurrogate : ISerializationSurrogate
    {
        #region ISerializationSurrogate Members

        /// <summary>
        /// An object that is not a StringFormat adds nothing, so no Dump entry is written for it.
        /// </summary>
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            StringFormat format = obj as StringFormat;
            if (format == null)
            {
                return;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                ConverterRegistry.Resolve(typeof(StringFormat)).WriteObject(format, new BinaryWriter(stream));
                info.AddValue("Dump", stream.ToArray());
            }
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context,
            ISurrogateSelector selector)
        {
            // A null or non-array Dump yields null. Otherwise a new StringFormat is read from the
            // bytes and returned, and the passed obj is not filled in.
            byte[] dump = info.GetValue("Dump", typeof(byte[])) as byte[];
            if (dump == null)
            {
                return null;
            }

            Stream memoryStream = new MemoryStream(dump);

            try
            {
                return ConverterRegistry.Resolve(typeof(StringFormat)).ReadObject(new BinaryReader(memoryStream));
            }
            finally
            {
                // The stream is disposed even when the converter throws.
                memoryStream.Dispose();
            }
        }

        #endregion
    }

    #endregion
}
