/// <summary>
/// Holds three IndexTriple values, named primary, secondary and tertiary, each with a plain getter
/// and setter. Nothing is checked or derived, and the three slots are independent of each other.
/// </summary>
internal sealed class HandleSet
{
    #region Fields And Properties
    private IndexTriple primary;

    private IndexTriple secondary;

    private IndexTriple tertiary;

    public IndexTriple GetTertiary() { return tertiary; }

    public void SetTertiary(IndexTriple value) { tertiary = value; }

    public IndexTriple GetSecondary() { return secondary; }

    public void SetSecondary(IndexTriple value) { secondary = value; }

    public IndexTriple GetPrimary() { return primary; }

    public void SetPrimary(IndexTriple value) { primary = value; }
    #endregion
}
