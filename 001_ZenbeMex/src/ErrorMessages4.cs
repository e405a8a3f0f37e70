/// <summary>
/// Helper class which maps error codes to messages.
/// </summary>
internal abstract class ErrorMessages4
{
    protected ErrorMessages4()
    {
    }

    /// <summary>
    /// Provides the message for an error code.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    /// <returns>Error message.</returns>
    public static string GetErrorMessage(short errorCode)
    {
        // Codes not listed here, such as 0 or 7 to 19, get the default message.
        switch (errorCode)
        {
            case 1:
                return StringTable.GetString(1246221368);

            case 2:
                return StringTable.GetString(1246221353);

            case 3:
                return StringTable.GetString(1246221338);

            case 4:
                return StringTable.GetString(1246221327);

            case 5:
                return StringTable.GetString(1246219260);

            case 6:
                return StringTable.GetString(1246219228);

            case 20:
                return StringTable.GetString(1246219196);

            case 64:
                return StringTable.GetString(1246219160);

            case 65:
                return StringTable.GetString(1246219151);

            case 66:
                return StringTable.GetString(1246219122);

            case 67:
                return StringTable.GetString(1246219099);

            case 68:
                return StringTable.GetString(1246219080);
            default:
                return StringTable.GetString(1247414067);
        }
    }

    /// <summary>
    /// Provides the message for an error code followed by the code itself.
    /// </summary>
    public static string FormatErrorCode(short errorCode)
    {
        // The code is appended in decimal between two table strings, after the message that
        // GetErrorMessage picks, including the default one.
        return GetErrorMessage(errorCode) + StringTable.GetString(1247083904) + errorCode.ToString() + StringTable.GetString(1247083896);
    }
}
