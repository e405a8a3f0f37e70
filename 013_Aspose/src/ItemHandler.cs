/// <summary>
/// Callback that receives an index and a raster image and returns nothing.
/// </summary>
internal delegate void ItemHandler(int index, RasterImage2 image);
