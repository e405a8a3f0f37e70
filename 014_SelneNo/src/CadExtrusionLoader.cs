/*
 * A record type that parses a label, a revision, scale factors, an extents point and a tag from a
 * byte array, reading strings with the given channel settings. It does this after the base class
 * has initialized.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
[Label]
internal sealed class CadExtrusionLoader : TextStyleEntity
{
    private ChannelSettings settings;
    private CadPoint extents;
    private int revision;
    public CadExtrusionLoader(byte[] data, ChannelSettings channelSettings) : base(data)
    {
        settings = channelSettings;
        SetOwner((BinaryRecordType)38);
        // Extents starts as a point built from attribute codes 10, 20 and 30; Initialize later
        // fills its three values.
        extents = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
    }

    public int GetRevision()
    {
        return revision;
    }

    public void SetRevision(int value)
    {
        revision = value;
    }

    public CadPoint GetExtents()
    {
        return extents;
    }

    public void SetExtents(CadPoint value)
    {
        extents = value;
    }

    public override void Initialize()
    {
        base.Initialize();
        // Reads in fixed order: label, an ignored int, revision, X/Y/Z scale, three extents
        // coordinates, another ignored int, then tag. Dropping or moving any read shifts every
        // later field.
        SetLabel(ReadUnicodeString(settings));
        ReadInt32();
        SetRevision(ReadInt32());
        SetScaleX(ReadDouble());
        SetScaleY(ReadDouble());
        SetScaleZ(ReadDouble());
        GetExtents().GetXSource().SetValue(ReadDouble());
        GetExtents().GetYSource().SetValue(ReadDouble());
        GetExtents().GetZAttribute().SetValue(ReadDouble());
        ReadInt32();
        SetTag(ReadUnicodeString(settings));
    }
}
