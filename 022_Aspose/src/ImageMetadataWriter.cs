/*
 * Writes an image XObject-style record. Its stream content comes from a caller-supplied plate
 * writer, and a soft proof image is optional. The constructor decides once whether the soft proof
 * exists. WriteAttributes then adds a reference to it, and WriteContent emits it after the main
 * content. Both methods depend on that single softProof field.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class ImageMetadataWriter : XObjectRecord
{
    private readonly Size size;
    private readonly Action<Stream> writePlate;
    private readonly StreamedImageSource softProof;

    internal ImageMetadataWriter(Size dimensions, Action<Stream> writePlate, Action<Stream> writeSoftProof, RenderContext3 options)
        : base(options)
    {
        this.size = dimensions;
        this.writePlate = writePlate;
        bool isCompressed = !options.IsPlainMode();
        // A soft proof is created only when a writer for it is given and the options are not in
        // plain mode. Otherwise, no soft proof reference or content is written.
        if (writeSoftProof != null)
        {
            if (isCompressed)
            {
                this.softProof = new StreamedImageSource(dimensions, writeSoftProof, options);
            }
        }
    }

    public override void WriteContent(ImageResourceWriter metadataElement)
    {
        // The plate bytes go into the stream from acqv() before the base class writes the record,
        // so that content has to exist by then.
        this.writePlate(this.acqv());
        base.WriteContent(metadataElement);
        // The soft proof object is emitted after this record's own content.
        if (this.softProof != null)
            this.softProof.Emit(metadataElement);
    }

    internal override StreamFilter CreateSerializer()
    {
        return new StreamFilterFormat();
    }

    internal override void WriteAttributes(ImageResourceWriter metadataElement)
    {
        metadataElement.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109713332));
        metadataElement.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109712966));
        metadataElement.WriteNamedInt(StringTable.DecodeString(2109713011), size.Width);
        metadataElement.WriteNamedInt(StringTable.DecodeString(2109713020), size.Height);
        // The color space value is built from a format string with the RGB channel format's name,
        // and the component depth is fixed at 8.
        metadataElement.WriteNamedValue(StringTable.DecodeString(2109712794), string.Format(StringTable.DecodeString(2109726153), ChannelFormat.GetRgb().GetName()));
        metadataElement.WriteNamedInt(StringTable.DecodeString(2109723979), 8);

        if (this.softProof != null)
        {
            metadataElement.WriteNamedValue(StringTable.DecodeString(2109712811), this.softProof.arpe());
        }
    }
}
