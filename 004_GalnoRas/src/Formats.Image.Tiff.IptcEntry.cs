/*
 * Reads, writes and removes the IPTC block of a TIFF file through the TiffReader base, with
 * datasets encoded by a codec built from the reader's encoding. A write first queues removal of
 * any existing IPTC tag, then writes a primary entry of Undefined type that carries the serialized
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Iptc;

internal sealed class IptcHandler : TiffReader, IIptcSource, IAtomContainer
{
    private readonly IptcCodec codec;

    public IptcHandler(Stream stream) : base(stream)
    {
        this.codec = new IptcCodec(GetEncoding());
    }

    public bool HasIptcEntry()
    {
        return FindTag(TiffTagID.IPTC, false) != null;
    }

    public void WriteIptc(IEnumerable<IptcDataSet> dataSets)
    {
        RemoveIptcEntry();

        var buffer = codec.Serialize(dataSets);

        var tag = new TiffTag2();
        tag.SetTagId(TiffTagID.IPTC);
        tag.SetTagType(TiffTagType.Undefined);
        WriteDirectory(new ValidatedArgumentItem(TiffEntryType.Primary, tag, buffer));
    }

    public void RemoveIptcEntry()
    {
        var tag = new TiffTag2();
        tag.SetTagId(TiffTagID.IPTC);
        WriteDirectory(new ValidatedArgumentItem(TiffEntryType.Remove, tag));
    }

    public IptcDataSet[] ReadIptc()
    {
        var field = FindTag(TiffTagID.IPTC, false);
        // A missing tag yields null, not an empty array.
        if (field == null)
            return null;

        if (!field.HasExternalData())
            throw new InvalidOperationException("Invalid IPTC entry. Data offset not found");

        // The tag's integer value is used as the offset of the IPTC data in the active stream.
        return codec.Deserialize(ActiveStream(), TiffTagUtils.GetIntegerValue(field, GetConverter()));
    }
}
