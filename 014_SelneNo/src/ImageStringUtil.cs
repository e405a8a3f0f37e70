/*
 * Forwards an entry test to an Image, and adds a string to a KeySet only when it is not null,
 * returning false for null.
 */
using SelneNo;

internal static class ImageStringUtil
{
    internal static bool TestImageEntry(SelneNo.Image source, string entry)
    {
        SelneNo.Image image  = source;
        string val = entry;
        return image.TestEntry(val);
    }
    internal static bool AppendString(WorkerPool.KeySet<string> set, string value)
    {
        if (value == null)
        {
            return false;
        }
        set.Add(value);
        return true;
    }
}
