/// <summary>
/// Converts pixel rows through a block transformer.
/// </summary>
internal sealed class PixelDecoderAdapter : PixelRowWriter
{
    /// <summary>
    /// Check initial params.
    /// </summary>
    protected override void OnConfigured()
    {
        // A converter is required.
        if (ataj == null)
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923323871));
        ByteFlags photometrics = ByteFlags.None;
        if (atam != null) photometrics = HierarchyHelper.GetRootOwner(atam);
        // With no photometric flags, configuration fails unless the license state is RGB.
        if (photometrics == ByteFlags.None && XmlNameMapper.GetLicenseState() != CompressionType4.Rgb)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923323871), ResourceStrings2.GetString(-923324411));
        }
    }

    /// <summary>
    /// Converts the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="off">The off.</param>
    /// <param name="count">The count.</param>
    /// <param name="pixCount">The pix count.</param>
    /// <param name="rows">The rows.</param>
    /// <param name="outData">The out data.</param>
    /// <param name="outOff">The out off.</param>
    /// <param name="outCount">The out count.</param>
    protected override void ConvertRows4(byte[] data, int off, int count, int pixCount, int rows, byte[] outData, int outOff, int outCount)
    {
        // process via converter
        ataj.Transform(ataa, data, off, count, pixCount, rows, TargetFormat, outData, outOff);
    }
}
