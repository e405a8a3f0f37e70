/*
 * Holds a class name, a class identifier and an integer value, and serializes them as one keyed
 * block, with JSON opt-in on the three fields. Both the constructor and SetClassId reject a null
 * identifier, since WriteBody and GetAlignment dereference it. WriteBody writes a fixed tag, the
 * byte-swapped Unicode class name, the identifier and the value big-endian, and GetAlignment sums
 * the sizes of those parts.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class OleClassInfo : KeyedStreamBlock
{
    [JsonProperty]
    private ClassIdentifier classID;

    [JsonProperty]
    private string className;

    [JsonProperty]
    private int value;

    public OleClassInfo(ClassIdentifier key, ClassIdentifier classId)
        : base(key)
    {
        if (classId == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891028));
        }

        this.classID = classId;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        // WriteBody writes this same constant first.
        return 1919249509;
    }

    public string GetClassName()
    {
        return this.className;
    }

    public void SetClassName(string name)
    {
        this.className = name;
    }

    public ClassIdentifier GetClassId()
    {
        return this.classID;
    }

    public void SetClassId(ClassIdentifier classId)
    {
        if (classId == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891051));
        }

        this.classID = classId;
    }

    public int GetRawValue()
    {
        return this.value;
    }

    public void SetRawValue(int rawValue)
    {
        this.value = rawValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetAlignment()
    {
        // The two 4s match the two big-endian Int32 writes in WriteBody, so any change to what
        // WriteBody writes needs a matching change to this sum.
        return this.GetLength() + this.classID.GetTotalLength() + 4 + PsdIoHelpers.GetUnicodeStringSize(this.GetClassName()) +
               4;
    }

    protected override void WriteBody(StreamContainer stream)
    {
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1919249509));
        PsdIoHelpers.WriteSwappedUnicodeString(stream, this.GetClassName());
        this.classID.WriteTo(stream);

        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetRawValue()));
    }
}
