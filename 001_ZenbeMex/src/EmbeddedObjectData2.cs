/*
 * Holds one embedded object's format, source path or raw bytes, ordered entry list and owning
 * document. GetBytes prefers raw data, unwrapped through PayloadCodec; otherwise it loads bytes
 * from the path through the document and caches them, and GetStream detects the image format from
 * the same sources. Clone and Equals treat entries as an ordered list, copying each with ajis()
 * and comparing them position by position.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class EmbeddedObjectData2 : PropertyHolderBase
{
    private EmphasisMark2 format = default(EmphasisMark2);
    [xxb]
    private IList<ElementNode3> entries;
    private byte[] cachedBytes;
    private string path;
    private byte[] rawData;

    /// <summary>
    /// The document handed to ByteArrayHelper2.LoadResourceBytes when bytes are loaded by path.
    /// </summary>
    [Link]
    private DocumentBase document;

    public EmbeddedObjectData2()
    {
    }

    public EmbeddedObjectData2 Clone()
    {
        // MemberwiseClone is shallow, so the copy shares the rawData and cachedBytes arrays with
        // the original; only the entries and the properties are rebuilt.
        EmbeddedObjectData2 dupl = (EmbeddedObjectData2)MemberwiseClone();

        if (this.entries != null)
        {
            dupl.entries = new List<ElementNode3>();
            foreach (ElementNode3 item in entries)
                dupl.entries.Add(item.ajis());
        }

        dupl.TabStops(this.CloneProperties());

        return dupl;
    }


    public override bool Equals(object o)
    {
        if (o == this)
            return true;
        if (!ArgumentGuard.AreEquivalent(this, o))
            return false;

        EmbeddedObjectData2 dataOmma = (EmbeddedObjectData2)o;

        // Raw data is compared byte by byte on the unwrapped arrays.
        return dataOmma.GetFormat() == GetFormat() &&
            object.Equals(dataOmma.GetPath(), GetPath()) &&
            ArrayUtil2.ArraysEqual(dataOmma.GetRawDataCopy(), GetRawDataCopy()) &&
            EntriesEqual(dataOmma);
    }

    public override int GetHashCode()
    {
        int code = 0;

        // Each part is XORed in; the path counts only when StringHelper.IsValid accepts it, and
        // the raw data only when HasRawData is true.
        code = code ^ GetFormat().GetHashCode();

        if (StringHelper.IsValid(GetPath()))
            code = code ^ GetPath().GetHashCode();

        if (HasRawData())
            code = code ^ GetRawDataCopy().GetHashCode();

        foreach (ElementNode3 item in GetEntries())
            code = code ^ item.GetHashCode();

        return code;
    }

    private bool EntriesEqual(EmbeddedObjectData2 dataOmma)
    {
        // Both sides go through GetEntries, which replaces a null list with an empty one, so a
        // null list compares equal to an empty list.
        if (dataOmma.GetEntries().Count != GetEntries().Count)
            return false;

        bool isEqual = true;
        for (int i = 0; i < GetEntries().Count; i++)
        {
            ElementNode3 currentOma = GetEntries()[i];
            ElementNode3 currentDataOma = dataOmma.GetEntries()[i];

            isEqual &= (object.Equals(currentOma, currentDataOma));
            if (!isEqual)
                break;
        }

        return isEqual;
    }

    internal ImageFormat3 GetStream()
    {
        // Unlike GetBytes, the raw-data branch passes rawData as stored, without UnwrapPayload.
        if (!HasRawData())
            return ImageCodecHelper.DetectFormat(GetBytes());
        else
            return ImageCodecHelper.DetectFormat(rawData);
    }

    internal byte[] GetBytes()
    {
        // Raw data takes precedence over the path. Bytes loaded by path are cached after the first
        // load, and the cache is reset when the path changes.
        if (rawData != null)
            return PayloadCodec.UnwrapPayload(rawData);

        if (cachedBytes == null && StringHelper.IsValid(path))
            cachedBytes = ByteArrayHelper2.LoadResourceBytes(GetPath(), GetDocument());

        // Returns null when rawData is null and StringHelper.IsValid rejects the path.
        return cachedBytes;
    }

    [DisplayName]
    internal bool HasRawData()
    {
        return ArrayUtil2.ctks(rawData);
    }

    [DisplayName]
    internal byte[] GetRawDataCopy()
    {
        return PayloadCodec.UnwrapPayload(rawData);
    }

    internal void SetRawData(byte[] value)
    {
        rawData = value;
    }



    internal string GetPath()
    {
        return path;
    }

    internal void SetPath(string value)
    {
        path = value;
        cachedBytes = null;
    }

    internal EmphasisMark2 GetFormat()
    {
        return format;
    }

    internal void SetFormat(EmphasisMark2 value)
    {
        format = value;
    }

    [DisplayName]
    internal IList<ElementNode3> GetEntries()
    {
        // Creates and stores an empty list on first read, so even Equals and GetHashCode can
        // allocate it.
        if (entries == null)
            entries = new List<ElementNode3>();
        return entries;
    }

    internal void SetEntries(IList<ElementNode3> value)
    {
        entries = value;
    }

    internal DocumentBase GetDocument()
    {
        return document;
    }

    internal void SetDocument(DocumentBase value)
    {
        document = value;
    }
};
