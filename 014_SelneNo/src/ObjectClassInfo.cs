/*
 * Describes a stream block that carries a class identifier, an optional class name and a stored
 * integer key, and writes them in a fixed order. GetSize returns the key. GetAlignment adds the
 * base length, the identifier's length and the Unicode name size. Fields are serialized to JSON
 * only through their JsonProperty attributes.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ObjectClassInfo : KeyedStreamBlock
{
    [JsonProperty]
    private int key;

    [JsonProperty]
    private ClassIdentifier classID;

    [JsonProperty]
    private string className;

    public ObjectClassInfo(ClassIdentifier blockId, ClassIdentifier classId, int key) : base(blockId)
    {
        // The class ID cannot be null, because GetAlignment and WriteBody dereference it.
        if (classId == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891141));
        }

        classID = classId;
        this.key = key;
    }

    public ClassIdentifier GetClassID()
    {
        return classID;
    }

    public void SetClassID(ClassIdentifier value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891160));
        }

        classID = value;
    }

    public override int GetSize()
    {
        return key;
    }

    public string GetClassName()
    {
        return className;
    }

    public void SetClassName(string value)
    {
        className = value;
    }

    public override int GetAlignment()
    {
        // Must match WriteBody: the base length, plus the identifier bytes, plus the encoded class
        // name.
        return GetLength() + classID.GetTotalLength() + PsdIoHelpers.GetUnicodeStringSize(GetClassName());
    }

    protected override void WriteBody(SelneNo.StreamContainer stream)
    {
        // The write order is key, name, identifier. Example: key 0x01020304 is written as bytes 01
        // 02 03 04.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(key));
        PsdIoHelpers.WriteSwappedUnicodeString(stream, className);
        classID.WriteTo(stream);
    }
}
