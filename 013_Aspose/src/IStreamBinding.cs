/*
 * Binds to either a RasterImageBase or a PixelBuffer, and has get and set calls for a PixelBuffer.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IStreamBinding
{
    void Bind(RasterImageBase image);
    void Bind(PixelBuffer buffer);
    PixelBuffer GetStream();
    void SetStream(PixelBuffer buffer);
}
