/*
 * Holds JPEG 2000 output settings copied from an options object: resolution, sizes, labels, codec,
 * a metadata document and a flag. The resolution defaults to 72 by 72 and the bit depth to 24, and
 * the constructor never sets the bit depth.
 */
using ZenviNor;
using ZenviNor.FileFormats.Jpeg2000;

internal sealed class ImageMetadata2
{
    private bool hasResolution;

    private string[] tags;

    private Jpeg2000Codec codec;

    private ReportDocument? colorProfile;

    private bool flag;

    private int[] sizes;

    private double verticalResolution = 72.0;

    private double horizontalResolution = 72.0;

    private int bitDepth = 24;

    public ImageMetadata2(Jpeg2000Options psdFileInfo)
    {
        // The resolution is copied only when the options have one; otherwise the 72 defaults stay
        // and hasResolution is false.
        SetHasResolution(psdFileInfo.GetResolution() != null);
        if (GetHasResolution())
        {
            SetVerticalResolution(psdFileInfo.GetResolution().VerticalResolution);
            SetHorizontalResolution(psdFileInfo.GetResolution().HorizontalResolution);
        }
        SetSizes(psdFileInfo.GetSizes());
        SetTags(psdFileInfo.GetLabels());
        SetCodec(psdFileInfo.Codec());
        if (psdFileInfo.GetXmpPacket() != null)
        {
            // The packet's Clone result is stored instead of the packet itself. Sizes and labels
            // are stored as the same array references.
            colorProfile = psdFileInfo.GetXmpPacket()!.Clone();
        }
        SetFlag(psdFileInfo.IsEnabled());
    }

    public ImageMetadata2()
    {
    }

    public ReportDocument? GetColorProfile()
    {
        return colorProfile;
    }

    public void SetColorProfile(ReportDocument? value)
    {
        colorProfile = value;
    }

    public double GetVerticalResolution()
    {
        return verticalResolution;
    }

    public void SetVerticalResolution(double value)
    {
        verticalResolution = value;
    }

    public double GetHorizontalResolution()
    {
        return horizontalResolution;
    }

    public void SetHorizontalResolution(double value)
    {
        horizontalResolution = value;
    }

    public bool GetHasResolution()
    {
        return hasResolution;
    }

    public void SetHasResolution(bool value)
    {
        hasResolution = value;
    }

    public string[]? GetTags()
    {
        return tags;
    }

    public void SetTags(string[]? value)
    {
        tags = value;
    }

    public Jpeg2000Codec GetCodec()
    {
        return codec;
    }

    public void SetCodec(Jpeg2000Codec value)
    {
        codec = value;
    }

    public int GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(int value)
    {
        bitDepth = value;
    }

    public ResolutionSetting? GetResolutionSetting()
    {
        // Always returns a new object built from the current values, even when hasResolution is
        // false, in which case it holds the defaults.
        return new ResolutionSetting(horizontalResolution, verticalResolution);
    }

    public int[]? GetSizes()
    {
        return sizes;
    }

    public void SetSizes(int[]? value)
    {
        sizes = value;
    }

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }

    public void ApplyResolutionSetting(ResolutionSetting resolutionSetting)
    {
        // A null setting is ignored, so neither the flag nor the values change.
        if (resolutionSetting != null)
        {
            hasResolution = true;
            verticalResolution = resolutionSetting.VerticalResolution;
            horizontalResolution = resolutionSetting.HorizontalResolution;
        }
    }
}
