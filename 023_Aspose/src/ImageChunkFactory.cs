/*
 * Wraps one image frame in a ChunkSequence. When d() of the BitmapSource reports ImageFormat2.Png,
 * the frame is a DecodedImage2 built from lwm(). Otherwise it is a TransparencyChunk built from
 * lwl() and IGiFd().
 */
#nullable enable
using System;
using System.Collections.Generic;

internal sealed class ImageChunkFactory : ChunkFactory2
{
    public ImageChunkFactory()
    {
    }

    public ImageBase CreateChunks(ByteBuffer stream, IImageData imageData, int width, int height)
    {
        var frames = new List<ImageBase>();
        var bitmapSource = imageData as BitmapSource;
        if (bitmapSource!.d() == ImageFormat2.Png)
        {
            frames.Add(new DecodedImage2(width, height, bitmapSource.lwm()));
        }
        else if (bitmapSource.lwl() <= 8 && ((IImageData)bitmapSource).IGiFd() is null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596716180), ResourceCache.Lookup(596716173));
        }
        else
        {
            frames.Add(new TransparencyChunk(width, height, (ushort)bitmapSource.lwl(), ((IImageData)bitmapSource).IGiFd()));
        }

        return new ChunkSequence(frames.ToArray());
    }
}
