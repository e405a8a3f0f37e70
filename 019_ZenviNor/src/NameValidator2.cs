/// <summary>
/// Rejects pen settings with a non-empty compound array by returning false with a
/// PathParseException; otherwise succeeds with a null error.
/// </summary>
internal sealed class NameValidator2
{
    public bool TryValidate(PenSettings settings, out PathParseException error)
    {
        if (settings.GetCompoundArray() != null && settings.GetCompoundArray().Length != 0)
        {
            error = new PathParseException(ResourceStrings2.GetString(-922781760));
            return false;
        }

        error = null;
        return true;
    }
}
