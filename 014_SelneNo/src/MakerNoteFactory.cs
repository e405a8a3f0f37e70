using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;

/// <summary>
/// <see cref="MakerNote"/> extension
/// </summary>
internal static class MakerNoteFactory
{
    /// <summary>
    /// Gets the maker notes for the given camera.
    /// </summary>
    /// <param name="dataTypes">Data Types</param>
    /// <param name="cameraName">Camera or Maker name</param>
    /// <returns>The maker notes, or null for an unknown maker.</returns>
    public static MakerNote[] GetMakerNotes(TiffDataType[] dataTypes, string cameraName)
    {
        // Returns null when no parser matches the maker name.
        var makenote = CreateParser(dataTypes, cameraName);
        if (makenote != null)
        {
            return makenote.ParseMakerNotes();
        }

        return null;
    }

    private static MakerNoteParserBase CreateParser(TiffDataType[] dataTypes, string camName)
    {
        // The name is upper-cased before comparing, so matching ignores case but needs the whole
        // name. ToUpper follows the current culture.
        var name = camName.ToUpper();
        if (name == StringDecoder.DecodeString(312534639))
        {
            return new TiffMakerNoteParser(dataTypes);
        }

        if (name == StringDecoder.DecodeString(312534627))
        {
            return new ExtendedMakerNoteParser(dataTypes);
        }

        return null;
    }
}
