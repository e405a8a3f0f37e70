/// <summary>
/// Mutable pair of a ChunkState source image and TiffDirectory2 settings; both start null and are
/// set and read independently.
/// </summary>
internal sealed class ResourcePair
{
    private ChunkState _tifFileContent;

    private TiffDirectory2 _tiffExportingSettings;

    public ChunkState GetSourceImage()
    {
        return _tifFileContent;
    }

    public void SetSourceImage(ChunkState value)
    {
        _tifFileContent = value;
    }

    public TiffDirectory2 GetSettings()
    {
        return _tiffExportingSettings;
    }

    public void SetSettings(TiffDirectory2 value)
    {
        _tiffExportingSettings = value;
    }
}
