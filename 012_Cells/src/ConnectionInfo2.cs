/// <summary>
/// Holds a connection with an optional name and a buffer size that starts at 128 until set.
/// </summary>
sealed class ConnectionInfo2
{
    Connection connection;
    string name;
    int bufferSize = 128;
    /// <summary>
    /// Forces every instance to be built with a connection.
    /// </summary>
    private ConnectionInfo2() {}
    
    public ConnectionInfo2 (Connection connection)
    {
        this.connection = connection;
    }
    
    public Connection GetConnection ()
    {
        return connection;
    }
    
    public string GetName ()
    {
        return name;
    }

    public void SetName (string value)
    {
        name = value;
    }
    
    public int GetBufferSize ()
    {
        return bufferSize;
    }

    public void SetBufferSize (int value)
    {
        bufferSize = value;
    }
}
