/*
 * Reads, writes and removes the IPTC entry inside an image resource section, using a codec built
 * once with the section's UTF-8 encoding. Reading locates the IPTC block and decodes its data
 * bytes from the start. Writing first removes any existing entry, then encodes the data sets,
 * wraps them in a new '8BIM' block and appends it.
 */
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Iptc;

using System.Collections.Generic;
using System.IO;

internal sealed class IptcImageResource : ImageResourceSection, IIptcSource, IAtomContainer
{
    private readonly IIptcCodec iptcCodec;

    public IptcImageResource(Stream stream) : base(stream)
    {
        iptcCodec = new IptcCodec(ImageResourceSection.Utf8Encoding);
    }

    public bool HasIptcEntry()
    {
        return FindBlock(ImageResourceID.Iptc) != null;
    }

    public IptcDataSet[] ReadIptc()
    {
        var resourceBlock = FindBlock(ImageResourceID.Iptc);
        // A missing block yields null, not an empty array.
        if (resourceBlock == null)
            return null;

        using (var stream = new MemoryStream(resourceBlock.Data))
        {
            return iptcCodec.Read(stream, 0L);
        }
    }

    public void WriteIptc(IEnumerable<IptcDataSet> iptc)
    {
        RemoveIptcEntry();
        var data = iptcCodec.Write(iptc);

        var resource = new ImageResourceBlock("8BIM", ImageResourceID.Iptc, null, data, 0L, 12);

        AppendBlock(resource);
    }

    public void RemoveIptcEntry()
    {
        RemoveBlock(ImageResourceID.Iptc);
    }
}
