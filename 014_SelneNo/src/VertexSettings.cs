/// <summary>
/// Sets up a DXF VERTEX object. The constructor sets its mode, adds ten entries under one shared
/// name string and registers the object with the curve type. CopyFrom duplicates the position and
/// entry fields, and WriteContent emits base content, a field, the properties and xdata in that
/// order.
/// </summary>
[TagAttribute]
internal sealed class VertexSettings : CmxObject2
{
    public VertexSettings()
    {
        base.SetMode(DxfEntityType.VERTEX);
        // Entries are added in the order 9, 3, 1, 4, 2, 5, 6, 7, 8, 10, and the base receives them
        // in that sequence.
        base.AddEntry(StringDecoder.DecodeString(312960896), entry9);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry3);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry1);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry4);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry2);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry5);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry6);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry7);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry8);
        base.AddEntry(StringDecoder.DecodeString(312960896), entry10);
        // Registration comes last, after every entry is in place.
        base.GetCurveType().Register(StringDecoder.DecodeString(312960896), this);
    }

    internal override void CopyFrom(DxfObject source)
    {
        // Base state is always copied. The own fields are copied only when the source is a
        // VertexSettings.
        base.CopyFrom(source);
        VertexSettings other = source as VertexSettings;

        if (other != null)
        {
            this.position = other.position;
            this.entry1 = other.entry1;
            this.entry2 = other.entry2;
            this.entry3 = other.entry3;
            this.entry4 = other.entry4;
            this.entry5 = other.entry5;
            this.entry6 = other.entry6;
            this.entry7 = other.entry7;
            this.entry8 = other.entry8;
            this.entry9 = other.entry9;
            this.entry10 = other.entry10;
        }
    }

    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        base.WriteContent(writer, stream);
        string text = StringDecoder.DecodeString(312960896);
        // This field is written before the properties, so it comes ahead of them in the output.
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), text, AutoCadVersion.NONE, 3, 1);
        this.WriteProperties(writer, stream, text);
        writer.WriteXdata(stream, base.XdataContainer);
    }
}
