/*
 * Serializes a fixed four-byte tag, a Unicode name and two CadName parts. GetRecordCount adds up
 * the same pieces the write method emits, in the same order, so a change to one must be matched in
 * the other. Both parts are non-null from construction on: the constructor and both setters throw
 * ArgumentNullException otherwise. This keeps the size and write code from dereferencing null.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

[StringValue]
internal sealed class PairedRecord : ContainerSegment
{
    private CadName firstPart;

    private CadName secondPart;

    private string name;

    [SpecialName]
    public override int GetPayloadSize() => 1886547824;

    public string GetName() => this.name;

    public void SetName(string value)
    {
        this.name = value;
    }

    public CadName GetFirstPart() => this.firstPart;

    public void SetFirstPart(CadName value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783603));
        }
        this.firstPart = value;
    }

    public CadName GetSecondPart() => this.secondPart;

    public void SetSecondPart(CadName value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783598));
        }
        this.secondPart = value;
    }

    [SpecialName]
    public override int GetRecordCount()
    {
        // Base size plus the measured length-prefixed name plus both parts' own sizes.
        return this.GetSize() + PsdStreamHelper.MeasureUnicodeString(this.GetName()) + this.firstPart.GetSize() + this.secondPart.GetSize();
    }

    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
    {
        // The tag written here is the same constant GetPayloadSize returns.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1886547824));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, this.GetName());
        this.firstPart.WriteTo(stream);
        this.secondPart.WriteTo(stream);
    }

    public PairedRecord(CadName key, CadName first, CadName second)
        : base(key)
    {
        if (first == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783565));
        }
        if (second == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783560));
        }
        this.firstPart = first;
        this.secondPart = second;
    }
}
