/// <summary>
/// Declares abstract accessors for a position, a scale and a list of items. GetNames and GetTitles
/// join the ItemName or Key of every item whose index appears in the given array, in list order,
/// each followed by a space, so the result ends with one. Bell characters become spaces. Indexes
/// out of range are ignored, and repeated indexes add an item only once. ContainsIndex scans
/// linearly.
/// </summary>
internal abstract class ItemListBase : CompositeNode4 {
    internal abstract int Position();
    internal abstract void Position(int value);
    internal abstract double Scale();
    internal abstract void Scale(double value);
    internal abstract System.Collections.Generic.List<SettingsBase2> Items();
    internal abstract void Items(System.Collections.Generic.List<SettingsBase2> value);
    internal string GetNames(int[] indexes) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < Items().Count; i++) {
            if (ContainsIndex(indexes, i)) {
                builder.Append(Items()[i].ItemName());
                builder.Append(' ');
            }
        }
        return builder.ToString().Replace('\u0007', ' ');
    }
    internal string GetTitles(int[] indexes) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < Items().Count; i++) {
            if (ContainsIndex(indexes, i)) {
                builder.Append(Items()[i].Key());
                builder.Append(' ');
            }
        }
        return builder.ToString().Replace('\u0007', ' ');
    }
    private static bool ContainsIndex(System.Collections.Generic.IEnumerable<int> indexes, int index) {
        foreach (int value in indexes) {
            if (value == index) {
                return true;
            }
        }
        return false;
    }
}
