/// <summary>
/// Maps a short state to a string-table label, one for 0, one for 1 and a shared one for any other
/// value, and builds a description joining that label, two fixed string-table pieces and the
/// number.
/// </summary>
internal abstract class ValueLabelFormatter
{
    protected ValueLabelFormatter()
    {
    }

    public static string GetStateName(short state)
    {
        switch(state)
        {
            case 0:
            return StringTable2.Lookup(-2077844718);
            case 1:
            return StringTable2.Lookup(-2077844723);
            default:
            return StringTable2.Lookup(-2076496570);
        }
    }

    public static string FormatStateDescription(short state)
    {
        return GetStateName(state) + StringTable2.Lookup(-2076844192) + state.ToString() + StringTable2.Lookup(-2076844136);
    }
}
