/// <summary>
/// Stores database settings (a jkx value, a connection string and an enabled flag) through plain
/// get/set pairs with no checks, and reports the fixed kind code 1 through its OptionsBase
/// override.
/// </summary>
internal sealed class DatabaseOptions : OptionsBase
{
    public DatabaseOptions()
    {
    }

    public jkx GetDatabase()
    {
        return database;
    }

    public void SetDatabase(jkx value)
    {
        database = value;
    }

    public string GetConnectionString()
    {
        return connectionString;
    }

    public void SetConnectionString(string value)
    {
        connectionString = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public override byte GetKind()
    {
        return 1;
    }

    /// <summary>
    /// Until a setter runs, the getters return null, null and false.
    /// </summary>
    private jkx database;
    private string connectionString;
    private bool enabled;
}
