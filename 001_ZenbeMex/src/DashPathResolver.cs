/// <summary>
/// List marker for '-' that returns null when the second character passes StringHelper.dwli;
/// otherwise the base match decides, including for a lone "-".
/// </summary>
internal sealed class DashPathResolver : SingleCharListMarker
{
    internal DashPathResolver()
        : base('-')
    {
    }

    internal override NamedValues MatchListItem(string value)
    {
        if (value.Length > 1 && StringHelper.dwli(value[1]))
        {
            return null;
        }

        return base.MatchListItem(value);
    }
}
