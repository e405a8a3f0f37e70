/*
 * Reads a two-character name from an EXIF reader or stream. CheckMarker is true when a name is
 * read and is not "Apple". SkipMarker moves the stream position forward two bytes after reading
 * "II". Both throw on null.
 */
#nullable disable
using SelneNo.Exif;
using System;

internal static class SignatureChecks {
    public static bool CheckMarker(IStreamReader dir) => dir != null ? dir.TryGetName(2, out string str) && str != "Apple" : throw new ArgumentNullException("directory");

    public static bool SkipMarker(ReadOnlyStream stream) {
        if (stream == null)
            throw new ArgumentNullException("stream");
        string str;
        if (!stream.TryGetName(2, out str))
            return false;
        if (str == "II")
            stream.Position += 2L;
        return true;
    }
}
