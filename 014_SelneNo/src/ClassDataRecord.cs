/*
 * Extends the enum-type record with a required class identifier and an optional class name.
 * GetAlignment adds the name's Unicode size and the identifier's length to the base value.
 * WriteBody writes, in order, a fixed big-endian code, the name, the class identifier, the type
 * identifier and the enum name.
 */
using SelneNo;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn), TagAttribute]
internal sealed class ClassDataRecord : EnumTypeRecord
{
    [Newtonsoft.Json.JsonProperty]
    private ClassIdentifier classID;
    [Newtonsoft.Json.JsonProperty]
    private string className;

    public ClassDataRecord(
        ClassIdentifier version,
        ClassIdentifier classID,
        ClassIdentifier f1,
        ClassIdentifier f2) :
        base(
            version,
            f1,
            f2)
    {
        // Null is rejected here and in SetClassId, so GetAlignment and WriteBody can use classID
        // without checks.
        if (classID == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312891117));
        }

        this.classID = classID;
    }

    public override int GetSize()
    {
        return 1164864882;
    }

    public string GetClassName()
    {
        return className;
    }

    public void SetClassName(string a)
    {
        className = a;
    }

    public ClassIdentifier GetClassId()
    {
        return classID;
    }

    public void SetClassId(ClassIdentifier a)
    {
        if (a == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312891104));
        }

        this.classID = a;
    }

    public override int GetAlignment()
    {
        return base.GetAlignment() +
               PsdIoHelpers.GetUnicodeStringSize(GetClassName()) +
               classID.GetTotalLength();
    }

    protected override void WriteBody(StreamContainer s)
    {
        // This is the same constant that GetSize returns, written first as four big-endian bytes.
        s.Write(ByteOrderConverter.Int32ToBigEndianBytes(1164864882));
        PsdIoHelpers.WriteSwappedUnicodeString(s, GetClassName());
        classID.WriteTo(s);
        GetTypeId().WriteTo(s);
        GetEnumName().WriteTo(s);
    }
}
