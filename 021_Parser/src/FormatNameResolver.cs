/*
 * Maps format codes 1 through 6 to display names taken from the resource strings; any other code
 * throws ArgumentOutOfRangeException, so callers must pass only those six values.
 */
using System;

internal static class FormatNameResolver
{
    public static string GetFormatName(int format)
    {
        switch (format)
        {
        case 1:
            return ResourceStrings.GetString(844077186);

        case 2:
            return ResourceStrings.GetString(844077237);

        case 3:
            return ResourceStrings.GetString(844077244);

        case 4:
            return ResourceStrings.GetString(844077223);

        case 5:
            return ResourceStrings.GetString(844077230);

        case 6:
            return ResourceStrings.GetString(844078929);

        default:
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844074547));
        }
    }
}
