/// <summary>
/// Builds a new SourceItem from the source's GetState result and returns null for null.
/// </summary>
internal static class CopyHelper
{
    public static SourceItem Clone(SourceItem source)
    {
        SourceItem dest = null;
        if (source != null)
        {
            dest = new SourceItem(source.GetState());
        }

        return dest;
    }

}
