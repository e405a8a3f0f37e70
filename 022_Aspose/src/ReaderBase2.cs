internal abstract partial class ReaderBase2
{
    private DataSource source;
    /// <summary>
    /// The source goes through SetDataSource rather than straight into the field.
    /// </summary>
    public ReaderBase2(DataSource dataSource)
    {
        this.SetDataSource(dataSource);
    }
}
