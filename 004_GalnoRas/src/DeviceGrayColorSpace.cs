/// <summary>
/// Describes the /DeviceGray color space, with the descriptor strings "G" and "g" and a GetBitDepth
/// value of 1. Per-color names are delegated to PdfWriter.cawt.
/// </summary>
internal sealed class DeviceGrayColorSpace : ColorSpace3
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetName()
    {
        return "/DeviceGray";
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetDescription()
    {
        return "G";
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetColorModel()
    {
        return "g";
    }

    internal override string GetNameFor(ArgbColor3 currentImage)
    {
        return PdfWriter.cawt(currentImage);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetBitDepth()
    {
        return 1;
    }
}
