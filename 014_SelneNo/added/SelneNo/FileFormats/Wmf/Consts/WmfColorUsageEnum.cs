namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// How the colors of a device-independent bitmap are given, as the WMF format numbers it.
    /// </summary>
    public enum WmfColorUsageEnum
    {
        DIB_RGB_COLORS = 0,
        DIB_PAL_COLORS = 1,
        DIB_PAL_INDICES = 2
    }
}
