internal sealed class HandleSet
{
    #region Fields And Properties
    private abjq primary;

    private abjq secondary;

    private abjq tertiary;

    public IndexTriple GetTertiary() { return tertiary; }

    public void SetTertiary(IndexTriple value) { tertiary = value; }

    public IndexTriple GetSecondary() { return secondary; }

    public void SetSecondary(IndexTriple value) { secondary = value; }

    public IndexTriple GetPrimary() { return primary; }

    public void SetPrimary(IndexTriple value) { primary = value; }
    #endregion
}
