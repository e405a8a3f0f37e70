/*
 * Converts a payload to a RasterCanvas by its runtime type: a PayloadHolder7 converts itself, and
 * a BinaryPayload5 is loaded as a raster image from its bytes.
 */
using System;
using System.IO;

internal static partial class StreamObjectExtensions
{
    public static RasterCanvas ConvertToObject(this PayloadBase payload)
    {
        if (payload is PayloadHolder7 holder)
            return holder.ConvertToObject();
        if (payload is BinaryPayload5 binary)
            return binary.ConvertToObject();
        // Any other type, or null, throws NotImplementedException naming the type or "null".
        throw new NotImplementedException("Preview has not been implemented for proxy object of type " + (payload != null ? payload.GetType().Name : "null"));
    }

    private static RasterCanvas ConvertToObject(this BinaryPayload5 payload) => (RasterCanvas) CadRasterImage2.Load((Stream) new MemoryStream(payload.GetData()));
}
