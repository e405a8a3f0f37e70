/*
 * Serializes an image record made of a header marked Identified followed by a GUID. One
 * constructor builds the header from image dimensions. The other takes a header that has already
 * been read and reads the GUID next from the stream, which mirrors the order Save writes in.
 */
using System;
using System.IO;

internal sealed class IdentifiedStream : ContentSerializer
{
    private Guid _originalImageId;

    public IdentifiedStream(int width, int height, int bitsPerPixel, int widthResolution, Guid imageId)
        : base(new FileHeader(width, height, bitsPerPixel, widthResolution, RecordKind2.Identified))
    {
        SetId(imageId);
    }

    public IdentifiedStream(FileHeader header, Stream image) 
        : base(header)
    {
        SetId(BinarySerializer.ReadGuid(image));
    }

    public Guid GetId()
    {
        Guid result = this._originalImageId;
        return result;
    }

    private void SetId(Guid value)
    {
        this._originalImageId = value;
    }


    public override void Save(Stream stream)
    {
        this.GetHeader().Save(stream);
        BinarySerializer.Write(GetId(), stream);
    }
}
