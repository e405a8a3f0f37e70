/// <summary>
/// SignMask gives -1 for negative input and 0 otherwise. SignOrOne gives -1 or 1, and zero gives 1.
/// </summary>
internal sealed class SignMaskHelper
{
    public static int SignMask(int value)
    {
        return value >> 31;
    }

    public static int SignOrOne(int value)
    {
        return value >> 31 | 1;
    }
}
