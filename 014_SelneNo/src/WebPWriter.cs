internal sealed class WebPWriter
{
    private readonly System.IO.BinaryWriter writer;
    private readonly long startPosition;
    private readonly BufferPool2 options;
    private readonly WebpImageInfo imageInfo;

    public WebPWriter(System.IO.Stream stream, WebpImageInfo image, BufferPool2 options)
    {
        // The header is written relative to this position, so the stream may already hold earlier
        // data.
        startPosition = stream.Position;
        writer = new System.IO.BinaryWriter(stream);
        imageInfo = image;
        this.options = options;
    }

    public BufferPool2 GetOptions()
    {
        return options;
    }

    public WebpImageInfo GetImageData()
    {
        return imageInfo;
    }

    public System.IO.Stream GetStream()
    {
        return writer.BaseStream;
    }

    public void WriteContainer()
    {
        WebpImageInfo ext = GetImageData();
        GetStream().Position = startPosition;
        // BinaryWriter writes ints little-endian. The size written here is provisional, and Finish
        // overwrites it.
        writer.Write(1179011410);
        writer.Write(ByteOrderConverter2.ReverseBytes((int)GetStream().Length));
        writer.Write(1346520407);
        if (ext.HasAnyMetadata())
        {
            writer.Write(ByteOrderConverter2.ReverseBytes(1448097880));
            // Extended header size: 1 flags byte, 3 reserved bytes, and 3 bytes each for width and
            // height, 10 in all.
            writer.Write(10);
            WriteExtendedHeader();
            // The ICC profile and animation header are written only when the image has some
            // metadata.
            WriteIccProfile();
            if (ext.IsAnimated())
            {
                new ImageStreamWriter(GetStream()).WriteHeader(ext);
            }
        }
    }

    public void Dispatch(ImageFrame frame)
    {
        object[] args = new object[] { this, frame };
        BridgeInvoker invoker = Resources.GetInvoker();
        System.IO.Stream resource = Resources.OpenResource();
        invoker.Invoke(resource, "co3d=1,CW\\", args);
    }

    /// <summary>
    /// XMP and EXIF are appended after the image data. The size field at start + 4 is then patched,
    /// and the stream is left at its end.
    /// </summary>
    public void Finish()
    {
        WriteXmp();
        WriteExif();
        GetStream().Position = startPosition + 4;
        writer.Write((int)GetStream().Length - 8);
        GetStream().Position = GetStream().Length;
    }

    private void WritePackedModes()
    {
        writer.Write(new byte[]
        {
            GetImageData().GetPackedModes()
        });
        writer.Write(0);
    }

    private void WriteExtendedHeader()
    {
        writer.Write(new byte[]
        {
            GetImageData().GetMetadataFlags()
        });
        writer.Write(new byte[3]);
        // Width minus one is stored in 24 bits, low byte first on little-endian hosts. Width 640
        // writes 0x7F 0x02 0x00. Bits above 24 are dropped.
        byte[] bytes = System.BitConverter.GetBytes(GetImageData().GetCanvasWidth() - 1);
        writer.Write(bytes, 0, 3);
        bytes = System.BitConverter.GetBytes(GetImageData().GetCanvasHeight() - 1);
        writer.Write(bytes, 0, 3);
    }

    private void WriteIccProfile()
    {
        if (GetImageData().HasIccProfile())
        {
            WriteChunkType(WebpChunkType.Iccp);
            WriteChunkData(GetImageData().GetIccProfileBuffer());
        }
    }

    private void WriteXmp()
    {
        SelneNo.Xmp.XmpPacketWrapper xmpData = GetImageData().XmpData;
        if (xmpData != null)
        {
            byte[] bytes = xmpData.GetBytes();
            WriteChunkType(WebpChunkType.Xmp);
            WriteChunkData(bytes);
        }
    }

    private void WriteExif()
    {
        SelneNo.Exif.ExifData exifData = GetImageData().ExifData;
        if (exifData != null)
        {
            byte[] bytes = exifData.GetBytes();
            WriteChunkType(WebpChunkType.Exif);
            WriteChunkData(bytes);
        }
    }

    private void WriteChunkType(WebpChunkType chunkType)
    {
        // The type code is written big-endian, high byte first.
        writer.Write(ByteOrderConverter2.ToBigEndianBytes((int)chunkType), 0, 4);
    }

    private void WriteChunkData(byte[] data)
    {
        // Odd payloads are padded to even length. A 5-byte payload writes size 6, the 5 bytes,
        // then one zero byte.
        int size = data.Length + data.Length % 2;
        writer.Write(size);
        writer.Write(data);
        if (size != data.Length)
        {
            writer.Write((byte)0);
        }
    }
}
