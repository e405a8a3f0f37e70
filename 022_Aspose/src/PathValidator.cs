/// <summary>
/// Rejects a stroke style with a non-empty compound pattern by returning false plus an error
/// message; null or empty patterns pass.
/// </summary>
internal sealed class PathValidator
{
    public PathValidator()
    {
    }

    public bool TryValidate(StrokeStyle style, out MessageException error)
    {
        if (style.CompoundPattern() != null && style.CompoundPattern().Length != 0)
        {
            error = new MessageException(StringTable.DecodeString(2109716995));
            return false;
        }

        error = null;
        return true;
    }
}
