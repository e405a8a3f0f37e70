/*
 * Holds references to a file header, two tiles, image info, a scan state, an integer and a tile
 * decoder, each behind a plain getter and setter with no checks. Accessor names differ from field
 * names; for example, GetPalette returns the ImageInfo field. Nothing is created here, so every
 * field stays null or zero until it is set.
 */
using SelneNo;

internal class ImageState
{
    private FileHeaderData mediaContainer;
    private Jpeg2000Tile thumbArea;
    private Jpeg2000Tile extendedXmpData;
    private ImageInfo printImage;
    private ScanState2 slowModeResources;
    private int previewPsdVersion;
    private Jpeg2000TileDecoder psdVersionInfo;
    public ImageState()
    {
    }

    public FileHeaderData GetImageSource()
    {
        return mediaContainer;
    }

    public void SetImageSource(FileHeaderData value)
    {
        mediaContainer = value;
    }

    public Jpeg2000Tile GetPrimaryData()
    {
        return thumbArea;
    }

    public void SetPrimaryData(Jpeg2000Tile value)
    {
        thumbArea = value;
    }

    public Jpeg2000Tile GetSecondaryData()
    {
        return extendedXmpData;
    }

    public void SetSecondaryData(Jpeg2000Tile value)
    {
        extendedXmpData = value;
    }

    public ImageInfo GetPalette()
    {
        return printImage;
    }

    public void SetPalette(ImageInfo value)
    {
        printImage = value;
    }

    public ScanState2 GetTransform()
    {
        return slowModeResources;
    }

    public void SetTransform(ScanState2 value)
    {
        slowModeResources = value;
    }

    public int GetFlags()
    {
        return previewPsdVersion;
    }

    public void SetFlags(int ver)
    {
        previewPsdVersion = ver;
    }

    public Jpeg2000TileDecoder GetOptions()
    {
        return psdVersionInfo;
    }

    public void SetOptions(Jpeg2000TileDecoder value)
    {
        psdVersionInfo = value;
    }

    public string[] GetSourceNames()
    {
        // Returns null when there is no image source, when its owner is null or when crmk yields
        // null; otherwise it calls GetOwner and crmk a second time to get the result.
        return mediaContainer?.GetOwner()?.crmk() != null ? mediaContainer.GetOwner().crmk() : null;
    }

    public virtual ResolutionSetting GetResolutionSetting()
    {
        return null;
    }
}
