/// <summary>
/// Starts in format mode 6 with no data and needing initialization. GenerateKey loads profile
/// bytes, stores their detected format in mode and clears the flag.
/// </summary>
internal sealed class RandomKeyHolder
{
    internal bool isActive;
    internal ImageFormat3 mode;
    internal byte[] data;
    private bool needsInitialization = true;

    internal RandomKeyHolder()
    {
        mode = (ImageFormat3)6;
    }

    internal bool NeedsInitialization()
    {
        return needsInitialization;
    }

    internal void GenerateKey()
    {
        data = ImageCodecHelper.LoadProfileBytes();
        mode = ImageCodecHelper.DetectFormat(data);
        needsInitialization = false;
    }
}
