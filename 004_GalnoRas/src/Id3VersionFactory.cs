/// <summary>
/// Builds Id3Version objects with new Id3Flags and zero, from a byte array, from a major version as
/// [major, 0], or with major 3.
/// </summary>
internal static class Id3VersionFactory
{
    public static Id3Version Create(byte[] version)
    {
        Guard.ThrowIfNull(version, "version");
        return new Id3Version(version, new Id3Flags(), 0);
    }

    public static Id3Version Create(byte majorVersion)
    {
        byte[] array = new byte[2];
        array[0] = majorVersion;
        return Create(array);
    }

    public static Id3Version Create()
    {
        return Create(3);
    }
}
