using System.IO;

/// <summary>
/// Reads the header settings of a frame.
/// </summary>
internal sealed class BinaryImageLoader : FrameReader
{
    /// <summary>
    /// Reads the header settings.
    /// </summary>
    /// <param name="baseBox">The base instance, replaced by the read settings.</param>
    /// <param name="stream">The stream to read from.</param>
    /// <returns>Always true.</returns>
    internal override bool TryReadFrame(ref FileCacheKey baseBox, Stream stream)
    {
        // The reads below follow the on-disk field order: brush entity, two unsigned 32-bit sizes,
        // two signed 32-bit counts, then the palette entry. Reordering any call shifts every later
        // field.
        BinaryReader binaryReader = new BinaryReader(stream);
        StyleSettings4 settings = new StyleSettings4(baseBox);

        settings.SetBrush((GridBox)new QuadIntReader().ReadEntity(binaryReader));
        settings.SetWidth(binaryReader.ReadUInt32());
        settings.SetHeight(binaryReader.ReadUInt32());
        settings.SetColumns(binaryReader.ReadInt32());
        settings.SetRows(binaryReader.ReadInt32());
        settings.SetPalette((RegionData)new ComponentReader().ReadEntry(binaryReader));

        // The caller's reference is replaced by the new settings object; the original instance is
        // only used to seed it.
        baseBox = settings;

        return true;
    }
}
