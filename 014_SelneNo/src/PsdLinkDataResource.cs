/*
 * Holds the raw bytes of a liFD linked-layer entry. GetExtraLength reports their count and
 * WriteExtra writes them, so both always describe the same array.
 */
using SelneNo;
using SelneNo.FileFormats.Psd.Layers;

[Label]
internal sealed class PsdLinkDataResource : LinkedLayerData
{
    /// <summary>
    /// Starts empty, so GetExtraLength returns 0 before any SetData.
    /// </summary>
    private byte[] data = new byte[] { };

    /// <summary>
    /// Constructor
    /// </summary>
    public PsdLinkDataResource() : base(LayerResources.LinkDataSourceType.liFD)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public PsdLinkDataResource(int id, System.Guid guid, string horPageNumSynLink, string URL, string verPageNumSynLink) :
        base(LayerResources.LinkDataSourceType.liFD, id, guid, horPageNumSynLink, URL, verPageNumSynLink)
    {
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        // Stores the given array itself, not a copy, so later changes to it show up in what is
        // written.
        data = value;
    }

    internal override int GetExtraLength()
    {            
        return GetData().Length;
    }

    internal override void WriteExtra(StreamContainer stream)
    {
        stream.Write(data);
    }
}
