/*
 * Holds the fields of a proxy entity record as property objects built in the constructor, and
 * writes them out in a fixed order. Counts and the short flag are read and written through the
 * Value of their property objects, while size fields, handles, three byte blobs and four string
 * lists are exposed as whole objects. WriteContent first runs PrepareForSave, then writes the
 * shared fields, name, counts, blobs, handles, string lists, total count and xdata, so reordering
 * its calls changes the written record.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class ProxyEntity : StyledElement
{
    private string _name;

    public ProxyEntity()
    {
        // Five columns go through CreateAndRegisterColumn with this entity; the rest come from
        // CreateColumn and are written only where WriteContent passes them to WriteOptional.
        acka = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312961593));
        ackb = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312961593));
        ackc = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad092);
        ackd = (HandleReference)ColumnFactory.CreateColumn(CadGroupCode.Cad160);
        // Each blob starts as an empty array, so the Length checks in WriteContent see zero rather
        // than null and skip the blob. The primary and payload blobs both use group code 310.
        ackh = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Default);
        ackh.Data = new byte[0];
        acki = (HandleReference)ColumnFactory.CreateColumn(CadGroupCode.Cad162);
        ackj = new BinaryAttribute(CadGroupCode.Cad311, AttributeFlag.Default);
        ackj.Data = new byte[0];
        acke = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad093);
        ackf = (HandleReference)ColumnFactory.CreateColumn(CadGroupCode.Cad161);
        ackg = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Default);
        ackg.Data = new byte[0];
        // The four lists start empty, and WriteContent writes one field per entry, so an empty
        // list writes nothing.
        ackk = new List<StringProperty>();
        ackl = new List<StringProperty>();
        ackm = new List<StringProperty>();
        ackn = new List<StringProperty>();
        acko = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, this, StringDecoder.DecodeString(312961593));
        ackp = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad095, this, StringDecoder.DecodeString(312961593));
        ackq = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312961593));
        this.SetMode(DxfEntityType.ACAD_PROXY_ENTITY);
    }

    /// <summary>
    /// The count accessors read and write Value on the existing property objects, while the
    /// accessors for size fields, handles, blobs and lists replace the whole object.
    /// </summary>
    public int GetFirstCount() { return acka.Value; }

    public void SetFirstCount(int firstCount) { acka.Value = firstCount; }

    public int GetSecondCount() { return ackb.Value; }

    public void SetSecondCount(int secondCount) { ackb.Value = secondCount; }

    public IntProperty GetSizeField() { return ackc; }

    public void SetSizeField(IntProperty sizeField) { ackc = sizeField; }

    public HandleReference GetLargeSizeField() { return ackd; }

    public void SetLargeSizeField(HandleReference largeSizeField) { ackd = largeSizeField; }

    public IntProperty GetLinkField() { return acke; }

    public void SetLinkField(IntProperty linkField) { acke = linkField; }

    public HandleReference GetTailHandle() { return ackf; }

    public void SetTailHandle(HandleReference tailHandle) { ackf = tailHandle; }

    public HandleReference GetHeadHandle() { return acki; }

    public void SetHeadHandle(HandleReference headHandle) { acki = headHandle; }

    public BinaryAttribute GetPayloadBlob() { return ackg; }

    public void SetPayloadBlob(BinaryAttribute payloadBlob) { ackg = payloadBlob; }

    public BinaryAttribute GetPrimaryBlob() { return ackh; }

    public void SetPrimaryBlob(BinaryAttribute primaryBlob) { ackh = primaryBlob; }

    public BinaryAttribute GetSecondaryBlob() { return ackj; }

    public void SetSecondaryBlob(BinaryAttribute secondaryBlob) { ackj = secondaryBlob; }

    public List<StringProperty> GetLeadingEntries() { return ackk; }

    public void SetLeadingEntries(List<StringProperty> leadingEntries) { ackk = leadingEntries; }

    public List<StringProperty> GetTrailingEntries() { return ackl; }

    public void SetTrailingEntries(List<StringProperty> trailingEntries) { ackl = trailingEntries; }

    public List<StringProperty> GetMiddleEntries() { return ackm; }

    public void SetMiddleEntries(List<StringProperty> middleEntries) { ackm = middleEntries; }

    public List<StringProperty> GetFinalEntries() { return ackn; }

    public void SetFinalEntries(List<StringProperty> finalEntries) { ackn = finalEntries; }

    public int GetTotalCount() { return acko.Value; }

    public void SetTotalCount(int totalCount) { acko.Value = totalCount; }

    public int GetCounter() { return ackp.Value; }

    public void SetCounter(int counter) { ackp.Value = counter; }

    public short GetShortFlag() { return ackq.Value; }

    public void SetShortFlag(short shortFlag) { ackq.Value = shortFlag; }

    public string GetName() { return _name; }

    public void SetName(string name) { _name = name; }

    /// <summary>
    /// Only the primary blob is split into readers by BlockReader, not the secondary or payload
    /// blob.
    /// </summary>
    internal List<BinaryBufferReader> ParseBlobEntries(SurfaceState surfaceState)
    {
        BlockReader blockReader = new BlockReader(ackh.Data, surfaceState);
        var blocks = blockReader.ReadBlocks();
        return blocks;
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor recordVisitor)
    {
        // Hands this entity to the visitor's VisitRecord26 method, so each record type reaches its
        // own visitor method.
        recordVisitor.VisitRecord26(this);
    }

    /// <summary>
    /// Runs at the start of every save, so any value a caller set for the first or total count is
    /// overwritten with 498 and 0.
    /// </summary>
    private void PrepareForSave()
    {
        SetFirstCount(498);
        SetTotalCount(0);
    }

    internal override void WriteContent(
        DocumentWriter documentWriter,
        SelneNo.StreamContainer container)
    {
        PrepareForSave();
        // Common fields are written before anything specific to this entity.
        SaveFields(documentWriter, container, null, true);
        // A null or empty name falls back to the decoded default string.
        documentWriter.WriteField(container, StringDecoder.DecodeString(312479576),
            string.IsNullOrEmpty(GetName())
                ? StringDecoder.DecodeString(312961593)
                : GetName(),
            AutoCadVersion.NONE, 3, 1);
        documentWriter.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad090, this.GetFirstCount(), StringDecoder.DecodeString(312961593));
        documentWriter.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad091, this.GetSecondCount(), StringDecoder.DecodeString(312961593));
        documentWriter.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad095, this.GetCounter(), StringDecoder.DecodeString(312961593));
        documentWriter.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad070, this.GetShortFlag(), StringDecoder.DecodeString(312961593));
        // The size field and blob data are written only for a non-empty primary blob.
        if (GetPrimaryBlob().Data.Length != 0)
        {
            // The document's version value picks the field: 7 writes the blob length through the
            // IntProperty size field, while 8 or more writes it through the HandleReference large
            // size field.
            if ((int)documentWriter.GetDocument().cjlm().botc() < 8)
            {
                GetSizeField().Value = GetPrimaryBlob().Data.Length;
                documentWriter.WriteOptional(container, GetSizeField());
            }
            else
            {
                GetLargeSizeField().Value = GetPrimaryBlob().Data.Length;
                documentWriter.WriteOptional(container, GetLargeSizeField());
            }

            documentWriter.WriteBinaryChunks(GetPrimaryBlob().Data, container,
                CadGroupCode.Cad310, 254);
        }

        // The head handle is written whether or not the secondary blob is empty.
        documentWriter.WriteOptional(container, GetHeadHandle());
        if (GetSecondaryBlob().Data.Length != 0)
        {
            documentWriter.WriteBinaryChunks(GetSecondaryBlob().Data, container,
                CadGroupCode.Cad311, 254);
        }

        documentWriter.WriteOptional(container, GetLinkField());
        documentWriter.WriteOptional(container, GetTailHandle());
        // The payload blob reuses group code 310 and comes after the link field and tail handle.
        if (GetPayloadBlob().Data.Length != 0)
        {
            documentWriter.WriteBinaryChunks(GetPayloadBlob().Data, container,
                CadGroupCode.Cad310, 254);
        }

        // Lists are written in the order final, leading, trailing, middle, with codes 360, 330,
        // 340 and 350, which differs from the order the getters are declared in.
        foreach (StringProperty entry in GetFinalEntries())
        {
            documentWriter.WriteField(container, "360", entry.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (StringProperty entry in GetLeadingEntries())
        {
            documentWriter.WriteField(container, "330", entry.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (StringProperty entry in GetTrailingEntries())
        {
            documentWriter.WriteField(container, "340", entry.Value, AutoCadVersion.NONE, 3, 1);
        }

        foreach (StringProperty entry in GetMiddleEntries())
        {
            documentWriter.WriteField(container, "350", entry.Value, AutoCadVersion.NONE, 3, 1);
        }

        // Because of PrepareForSave this total count is always 0 when written, and it comes after
        // all string lists.
        documentWriter.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad094, GetTotalCount(),
            StringDecoder.DecodeString(312961593));
        // Xdata is the last part of the record.
        documentWriter.WriteXdata(container, XdataContainer);
    }
}
