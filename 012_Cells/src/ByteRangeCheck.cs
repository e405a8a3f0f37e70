/// <summary>
/// Returns true only for the byte values 0 and 1.
/// </summary>
internal abstract class ByteRangeCheck
{
    public static bool IsValidFlag(byte version_)
    {
        return ((version_ >= 0)
                              && (version_ <= 1));
    }
}
