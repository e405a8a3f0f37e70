namespace SelneNo
{
    /// <summary>
    /// How lines and curves are smoothed; the values are those of the GDI+ smoothing modes they are cast to.
    /// </summary>
    public enum SmoothingMode
    {
        Default = 0,
        HighQuality = 2,
        None = 3,
        AntiAlias = 4
    }
}
