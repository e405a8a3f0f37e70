/*
 * Models an entity whose values live in group-code columns registered against one shared key. Most
 * accessors read or write the Value of a registered property, while origin, offset and size are
 * vectors held in fields. SetDescription also rewrites the contents of the first text entity in
 * the attached settings store, when one is set. CopyFrom takes over another instance's properties,
 * and Save emits everything through WriteMetadata in a fixed group-code order.
 */
using System;
using System.Globalization;

[Tag]
internal partial class ImageMetadata2 : Component
{
    /// <summary>
    /// bounds changes only through the protected SetBounds; context is read by SetDescription.
    /// </summary>
    private Vector3D origin; private Vector3D size; private MeshQuality bounds;
    protected Vector3D offset; private SettingsStore context;

    /// <summary>
    /// Each column is created and registered under the same decoded key. Codes 73, 74 and 75 are
    /// registered without keeping a field, so WriteMetadata later reads them back by key from
    /// EntriesByHandle.
    /// </summary>
    public ImageMetadata2()
    {
        axab(DxfEntityType.DIMENSION);
        __n47c8598d90d156c950b771d7().SaveTo(StringDecoder.DecodeString(312963424), this);
        afoo = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312963424));
        offset = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
        offset.SaveTo(StringDecoder.DecodeString(312963424), this);
        afoc = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312963424));
        origin = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        origin.SaveTo(StringDecoder.DecodeString(312963424), this);
        size = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        size.SaveTo(StringDecoder.DecodeString(312963424), this);
        afof = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963424));
        afob = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312963424));
        afol = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312963424));
        afoe = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312963424));
        afoa = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312963424));
        afok = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312963424));
        afoi = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad053, this, StringDecoder.DecodeString(312963424));
        afog = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad051, this, StringDecoder.DecodeString(312963424));
        afoj = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, StringDecoder.DecodeString(312963424));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, StringDecoder.DecodeString(312963424));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad074, this, StringDecoder.DecodeString(312963424));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad075, this, StringDecoder.DecodeString(312963424));

    }

    internal SettingsStore GetContext() { return context; }
    internal void SetContext(SettingsStore v) { context = v; }

    /// <summary>
    /// Returns the property object itself, so callers can change the code-280 value that
    /// WriteMetadata emits.
    /// </summary>
    public ShortProperty GetHeader()
    {
        return afoo;
    }

    public void SetHeader(ShortProperty v)
    {
        afoo = v;
    }


    public MeshQuality GetBounds() { return bounds; }
    protected void SetBounds(MeshQuality v) { bounds = v; }

    /// <summary>
    /// Scale is also the fallback text SetDescription writes when it is given an empty description.
    /// </summary>
    public double GetScale()
    {
        return (double)afoa.Value;
    }

    public void SetScale(double v)
    {
        afoa.Value = v;
    }


    public short GetQuality()
    {
        return afob.Value;
    }

    public void SetQuality(short v)
    {
        afob.Value = v;
    }


    public string GetTitle()
    {
        return afoc.Value;
    }

    public void SetTitle(string v)
    {
        afoc.Value = v;
    }


    public Vector3D GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(Vector3D v)
    {
        origin = v;
    }


    public Vector3D GetOffset()
    {
        return offset;
    }

    public void SetOffset(Vector3D v)
    {
        offset = v;
    }


    public double GetAngle()
    {
        return (double)afoe.Value;
    }

    public void SetAngle(double v)
    {
        afoe.Value = v;
    }


    /// <summary>
    /// Only the low five bits count as flags; bits 32, 64 and 128 are read by HasBorder, IsHidden
    /// and HasShadow. With a stored value of 163 (128 + 32 + 3), this returns 3, HasBorder and
    /// HasShadow are true, and IsHidden is false.
    /// </summary>
    public short GetFlags()
    {
        return (short)(afof.Value & 31);
    }

    /// <summary>
    /// Stores the whole value, so bits 32, 64 and 128 are overwritten too rather than masked as in
    /// GetFlags.
    /// </summary>
    public void SetFlags(short v)
    {
        afof.Value = v;
    }


    public double GetWeight()
    {
        return (double)afog.Value;
    }

    public void SetWeight(double v)
    {
        afog.Value = v;
    }


    public bool HasBorder() { return (afof.Value & (short)32) == 32; }

    public bool HasShadow() { return (afof.Value & (short)128) == 128; }

    public bool IsHidden() { return (afof.Value & (short)64) == 64; }

    /// <summary>
    /// True exactly when bit 64 is clear.
    /// </summary>
    public bool IsExposed() { return IsHidden() == false; }


    public Vector3D GetSize()
    {
        return size;
    }

    public void SetSize(Vector3D v)
    {
        size = v;
    }


    public double GetDepth()
    {
        return (double)afoi.Value;
    }

    public void SetDepth(double v)
    {
        afoi.Value = v;
    }


    public string GetLabel()
    {
        return afoj.Value;
    }

    public void SetLabel(string v)
    {
        afoj.Value = v;
    }


    /// <summary>
    /// An unset column yields an empty string, which WriteMetadata then writes under code 1.
    /// </summary>
    public string GetDescription()
    {
        return afok.IsSet ? afok.Value : string.Empty;
    }

    /// <summary>
    /// A non-empty value has one decoded substring replaced before it is stored; null or empty is
    /// stored unchanged.
    /// </summary>
    public void SetDescription(string v)
    {
        if (!string.IsNullOrEmpty(v))
            v = v.Replace(StringDecoder.DecodeString(312691327), StringDecoder.DecodeString(312958801));
        afok.Value = v;
        // With a settings store attached, the first TextEntity in its entries first has its
        // contents set to a fixed decoded prefix, then to that prefix plus the display text, so
        // repeated calls rebuild the text rather than add to it.
        if (GetContext() != null)
        {
            var entries = GetContext().Entries;
            var textEntity = (TextEntity)entries.Find(k => k is TextEntity);
            textEntity.SetContents(StringDecoder.DecodeString(312963340));
            var contents = textEntity.GetContents();
            // The display text falls back to the scale, formatted with a decoded format string and
            // an explicitly set decimal separator instead of the current culture's.
            var display = !string.IsNullOrEmpty(v) ? v : (GetScale()).ToString(StringDecoder.DecodeString(312963331), new NumberFormatInfo { NumberDecimalSeparator = StringDecoder.DecodeString(312690100) });
            textEntity.SetContents(contents + display);
        }
    }

    public short GetPriority()
    {
        return afol.Value;
    }

    public void SetPriority(short v)
    {
        afol.Value = v;
    }


    /// <summary>
    /// Exposes the whole code-70 property, including the bits GetFlags hides; WriteMetadata writes
    /// this unmasked value.
    /// </summary>
    public ShortProperty GetMode()
    {
        return afof;
    }

    /// <summary>
    /// After the base copy, the source's property objects and vectors are assigned directly; afoo,
    /// bounds and context keep this instance's values.
    /// </summary>
    internal override void CopyFrom(DxfObject source)
    {
        base.CopyFrom(source);
        ImageMetadata2 o = source as ImageMetadata2;
        if (o != null)
        {
            afoc = o.afoc; afof = o.afof; afob = o.afob; afol = o.afol; afoe = o.afoe; afoa = o.afoa; afok = o.afok; afoi = o.afoi; afog = o.afog; afoj = o.afoj; origin = o.origin; offset = o.offset; size = o.size;
        }
    }

    /// <summary>
    /// Writes a fixed sequence: base data via axan, a marker field, then header, title, origin,
    /// size, offset, mode, description, quality, priority, angle, scale, codes 73 to 75, depth,
    /// weight, the vector from __n47c8598d90d156c950b771d7 under 210/220/230, and label last. The
    /// stream receives the values in exactly this order.
    /// </summary>
    internal void WriteMetadata(DocumentWriter writer, global::SelneNo.StreamContainer stream)
    {
        axan(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963424), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad280, GetHeader().Value, StringDecoder.DecodeString(312963424));
        // Title, origin and size go through WriteField with the group code as an invariant-culture
        // string, while the later values use WriteProperty with a CadGroupCode.
        writer.WriteField(stream, 2.ToString(global::System.Globalization.CultureInfo.InvariantCulture), GetTitle(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 10.ToString(global::System.Globalization.CultureInfo.InvariantCulture), GetOrigin().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 20.ToString(global::System.Globalization.CultureInfo.InvariantCulture), GetOrigin().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 30.ToString(global::System.Globalization.CultureInfo.InvariantCulture), GetOrigin().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 11.ToString(global::System.Globalization.CultureInfo.InvariantCulture), GetSize().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 21.ToString(global::System.Globalization.CultureInfo.InvariantCulture), GetSize().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 31.ToString(global::System.Globalization.CultureInfo.InvariantCulture), GetSize().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad012, GetOffset().X, StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad022, GetOffset().Y, StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad032, GetOffset().Z, StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad070, GetMode().Value, StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad001, GetDescription(), StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad071, GetQuality(), StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad072, GetPriority(), StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad041, GetAngle(), StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad042, GetScale(), StringDecoder.DecodeString(312963424));
        // These three have no accessor, so their current values are looked up in EntriesByHandle
        // under the shared key.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad073, EntriesByHandle[StringDecoder.DecodeString(312963424)][CadGroupCode.Cad073], StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad074, EntriesByHandle[StringDecoder.DecodeString(312963424)][CadGroupCode.Cad074], StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad075, EntriesByHandle[StringDecoder.DecodeString(312963424)][CadGroupCode.Cad075], StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad053, GetDepth(), StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad051, GetWeight(), StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad210, __n47c8598d90d156c950b771d7().X, StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad220, __n47c8598d90d156c950b771d7().Y, StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad230, __n47c8598d90d156c950b771d7().Z, StringDecoder.DecodeString(312963424));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad003, GetLabel(), StringDecoder.DecodeString(312963424));
    }

    /// <summary>
    /// Saving delegates entirely to WriteMetadata.
    /// </summary>
    internal override void Save(DocumentWriter writer, global::SelneNo.StreamContainer stream)
    {
        this.WriteMetadata(writer, stream);
    }
}
