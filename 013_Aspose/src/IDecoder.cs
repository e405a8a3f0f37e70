/// <summary>
/// Decodes a raster image from a data source under a configuration.
/// </summary>
internal interface IDecoder
{
    RasterImage2 Decode(DataSource source, ConfigBase config);
}
