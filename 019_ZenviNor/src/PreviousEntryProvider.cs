/// <summary>
/// Returns the name that comes before a given index, wrapping around. The name count is taken once
/// at construction. With three names, index 0 gives the name at index 2 and index 5 gives the name
/// at index 1.
/// </summary>
internal sealed class PreviousEntryProvider : LabelAlphabetBase
{
    private int count;

    public PreviousEntryProvider(EscapedTextDecoder decoder) : base(decoder)
    {
        count = GetDecoder().GetNames().Count;
    }

    public override string GetPreviousItem(int index)
    {
        if (count == 0) {
            return string.Empty;
        }

        index %= count;
        if (index == 0) {
            index = count - 1;
        } else {
            index --;
        }

        return GetDecoder().GetNames()[index];
    }
}
