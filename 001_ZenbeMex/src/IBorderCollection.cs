/// <summary>
/// Border options and attributes keyed by integer, plus border widths sorted by BorderType.
/// </summary>
internal interface IBorderCollection {
    object GetBorderOption(int key);
    object GetAttribute(int key);
    void SetBorderOption(int key, object value);
    System.Collections.Generic.SortedList<ZenbeMex.BorderType, int> GetBorderWidths();
}
