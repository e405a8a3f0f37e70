/*
 * Writes an object as a presence flag, a 64-bit length and the bytes Serializer produces, and
 * ReadObject reads that same layout back, so both must stay in step.
 */
using System.IO;
using System.Runtime.Serialization;

internal abstract class BinarySerializerBase
{
    protected BinarySerializerBase()
    {
    }

    public void Serialize(object obj, BinaryWriter info)
    {
        info.Write(obj != null);

        if (obj == null)
        {
            return;
        }

        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(obj, ms);
            byte[] buffer = ms.ToArray();

            // The length prefix lets the reader take exactly this object's bytes and leave later
            // stream data aligned.
            info.Write((long)buffer.Length);
            info.Write(buffer);
        }
    }

    public object ReadObject(BinaryReader info, System.Type objType)
    {
        if (!info.ReadBoolean())
        {
            return null;
        }

        long length = info.ReadInt64();
        using (MemoryStream ms = new MemoryStream(info.ReadBytes((int)length)))
        {
            return Serializer.Deserialize(ms, objType);
        }
    }

    protected void RegisterSurrogate<T>(ISerializationSurrogate surrogate)
    {

    }
}
