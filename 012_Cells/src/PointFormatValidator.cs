/// <summary>
/// IsValidFormat accepts only bytes 1 through 4; 0 and values above 4 fail.
/// </summary>
internal abstract class PointFormatValidator
{
    public static bool IsValidFormat(byte format)
    {
        if (format < 1)
        {
            return false;
        }
        return format <= 4;
    }
}
