/// <summary>
/// Callback that takes an index and a raster image by ref, so it may replace the image.
/// </summary>
internal delegate void PixelWriteHandler(int index, ref RasterImage2 image);
