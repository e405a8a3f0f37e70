/*
 * The constructor decodes the texture's pixel data through Canvas2 and draws it onto a new
 * RasterImage3 of the same size and resolution. It then saves that image with the JPEG format id
 * as the payload. The remaining methods build small fixed-size fields from that payload or the
 * texture. The header holds the payload length and the footer a total record length. The checksum
 * holds width and height read back from the payload. Encode and Decode hold the smallest and
 * largest corner of the texture rectangle after an optional transform. The padding holds zeros and
 * the signature holds 8. Each multi-byte field is reversed on big-endian machines, so every field
 * comes out little-endian.
 */
using System;
using System.IO;

internal sealed class PolygonBlobEncoder : IByteSource
{
    private BitmapTexture texture;
    private byte[] payload;

    /// <summary>
    /// These are the byte widths of each field. GetFooter sums them into its total, so changing any
    /// size changes the footer value.
    /// </summary>
    private int widthSize = 2;
    private int heightSize = 2;
    private int coordinateSize = 4;
    private int paddingSize = 4;
    private int headerSize = 4;
    private int signatureSize = 2;
    private int footerSize = 4;
    public PolygonBlobEncoder(BitmapTexture documentObject)
    {
        if (documentObject == null)
        {
            throw new ArgumentNullException("documentObject");
        }
        if (documentObject.GetPixelData() == null)
        {
            throw new Exception(ExceptionMessages.EmbeddedWpgFileNotFound);
        }
        texture = documentObject;
        // The source is decoded and redrawn, not copied byte for byte, so the payload is a
        // re-encoding through the JPEG format id whatever the input format was.
        using (MemoryStream stream = new MemoryStream(documentObject.GetPixelData()))
        {
            using (Canvas2 reader = Canvas2.OpenStream(stream))
            {
                using (RasterImage3 wpgDoc = new RasterImage3(reader.GetWidth(), reader.GetHeight(), reader.GetHandle()))
                {
                    // Copying the source DPI keeps the re-encoded image at the same resolution.
                    wpgDoc.SetResolution(reader.GetDpiX(), reader.GetDpiY());

                    RenderBridge collection = RenderBridge.FromHandle(wpgDoc);
                    // The source is drawn at the origin. Since both images share width and height,
                    // it covers the whole target.
                    collection.Blit(reader, new Offset2D(0f, 0f));

                    using (var wpgStream = new System.IO.MemoryStream())
                    {
                        wpgDoc.Write6(wpgStream, ImageFormatId.GetJpeg());
                        SetPayload(wpgStream.ToArray());
                    }
                }
            }
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetHeader()
    {
        byte[] retByte = null;
        // When no payload exists this throws instead of returning an empty header.
        if (GetPayload() == null)
        {
            throw new Exception(ExceptionMessages.EmbeddedWpgFileNotFound);
        }
        int len = GetPayload().Length;

        byte[] intByte = new byte[headerSize];
        retByte = intByte;

        // An int gives four bytes. For example, a 1000-byte payload gives E8 03 00 00 after the
        // endian check.
        byte[] bBuff = BitConverter.GetBytes(len);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }

        Array.Copy(bBuff, 0, retByte, 0, headerSize);

        return retByte;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetFooter()
    {
        byte[] retByte = null;
        if (texture.GetPixelData() == null)
        {
            throw new Exception(ExceptionMessages.EmbeddedWpgFileNotFound);
        }
        // The sum is payload + 2 + 2 + 2 + 16 + 4 + 4 + 1. For example, a 1000-byte payload gives
        // 1031. The footer's own four bytes are not counted.
        int len = (GetPayload().Length) +signatureSize + widthSize + heightSize + coordinateSize * 4 + paddingSize + headerSize + 1;
        byte[] intByte = new byte[footerSize];
        retByte = intByte;

        byte[] bBuff = BitConverter.GetBytes(len);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }

        Array.Copy(bBuff, 0, retByte, 0, footerSize);

        return retByte;
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetPayload()
    {
        return this.payload;
    }
    private void SetPayload(byte[] buff)
    {
        this.payload = buff;
    }

    public byte[] GetChecksum()
    {
        byte[] headerBuf = null;
        if (texture.GetPixelData() == null)
        {
            throw new Exception(ExceptionMessages.EmbeddedWpgFileNotFound);
        }

        // The result is four bytes: width in the first two, height in the next two.
        headerBuf = new byte[widthSize + heightSize];
        using (MemoryStream wpgStream = new MemoryStream(GetPayload()))
        {
            // The dimensions are read back from the JPEG payload, not from the texture's original
            // pixel data.
            using (Canvas2 reader = Canvas2.OpenStream(wpgStream))
            {
                // The short cast keeps only the low 16 bits, so a width above 32767 wraps to a
                // negative value.
                byte[] bytevalue = BitConverter.GetBytes((short)reader.GetWidth());
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytevalue);
                }
                Array.Copy(bytevalue, 0, headerBuf, 0, widthSize);

                bytevalue = BitConverter.GetBytes((short)reader.GetHeight());
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytevalue);
                }
                Array.Copy(bytevalue, 0, headerBuf, widthSize, heightSize);
            }
        }


        return headerBuf;
    }

    public byte[] Encode(Transform2 progressEventHandler)
    {
        // These are the four rectangle corners: the origin, origin plus height, origin plus width,
        // and origin plus both.
        Vector3D2[] points = new Vector3D2[4] 
        {
               texture.GetOrigin(),
               new Vector3D2(texture.GetOrigin().GetX(), texture.GetOrigin().GetY() + texture.GetSize().GetY()),
               new Vector3D2(texture.GetOrigin().GetX() + texture.GetSize().GetX(), texture.GetOrigin().GetY()),
               new Vector3D2(texture.GetOrigin().GetX() + texture.GetSize().GetX(), texture.GetOrigin().GetY()+texture.GetSize().GetY())
        };
        if (progressEventHandler != null)
        {
            // The corners go to the transform before the minimum is taken. With a null transform
            // the untransformed corners are used.
            progressEventHandler.TransformPoints(points);
        }
        // Find the minimum value in the points
        Vector3D2 minVal = new Vector3D2(double.MaxValue, double.MaxValue);
        foreach (var point in points)
        {
            if (minVal.GetX() > point.GetX())
                minVal.SetX(point.GetX());
            if (minVal.GetY() > point.GetY())
                minVal.SetY(point.GetY());
        }

        // Set the data back
        byte[] retByte = new byte[coordinateSize * 2];
        // The int cast truncates toward zero. For example, -2.7 becomes -2 and 10.9 becomes 10.
        byte[] bBuff = BitConverter.GetBytes((int)minVal.GetX());
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }

        // The result is eight bytes: X in the first four and Y in the next four.
        Array.Copy(bBuff, 0, retByte, 0, coordinateSize);

        bBuff = BitConverter.GetBytes((int)minVal.GetY());
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }

        Array.Copy(bBuff, 0, retByte, coordinateSize, coordinateSize);

        return retByte;
    }

    public byte[] Decode(Transform2 progressEventHandler)
    {
        // Decode builds the same corners as Encode, but its loop keeps the largest X and Y. The
        // result is the opposite corner of the bounding box, in the same eight-byte layout.
        Vector3D2[] points = new Vector3D2[4] 
        {
               texture.GetOrigin(),
               new Vector3D2(texture.GetOrigin().GetX(), texture.GetOrigin().GetY() + texture.GetSize().GetY()),
               new Vector3D2(texture.GetOrigin().GetX() + texture.GetSize().GetX(), texture.GetOrigin().GetY()),
               new Vector3D2(texture.GetOrigin().GetX() + texture.GetSize().GetX(), texture.GetOrigin().GetY()+texture.GetSize().GetY())
        };
        if (progressEventHandler != null)
        {
            progressEventHandler.TransformPoints(points);
        }
        // Find the maximum value in the points
        Vector3D2 minVal = new Vector3D2(double.MinValue, double.MinValue);
        foreach (var point in points)
        {
            if (minVal.GetX() < point.GetX())
                minVal.SetX(point.GetX());
            if (minVal.GetY() < point.GetY())
                minVal.SetY(point.GetY());
        }

        // Set the data back
        byte[] retByte = new byte[coordinateSize * 2];
        byte[] bBuff = BitConverter.GetBytes((int)minVal.GetX());
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }

        Array.Copy(bBuff, 0, retByte, 0, coordinateSize);

        bBuff = BitConverter.GetBytes((int)minVal.GetY());
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }

        Array.Copy(bBuff, 0, retByte, coordinateSize, coordinateSize);

        return retByte;
    }

    public byte[] GetPadding()
    {
        byte[] retByte = new byte[paddingSize];
        // The result is four zero bytes.
        byte[] bBuff = BitConverter.GetBytes(0);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }

        Array.Copy(bBuff, 0, retByte, 0, paddingSize);

        return retByte;
    }

    public byte[] GetSignature()
    {
        byte[] retByte = new byte[signatureSize];
        // The value 8 as a two-byte short comes out as 08 00.
        byte[] bBuff = BitConverter.GetBytes((short)8);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(bBuff);
        }
        Array.Copy(bBuff, 0, retByte, 0, signatureSize);
        return retByte;
    }


    public bool IsValid()
    {
        if (this.texture.GetPixelData() == null)
        {
            return false;
        }
        // The method checks only the texture's original pixel data, not the re-encoded payload. It
        // returns true only when that data exists and its detected format is JPEG.
        return (this.texture.DetectFormat() == ImageFormat.Jpeg);
    }
}
