/*
 * Holds a server name, a database name, a user name and a timeout, all set once in the constructor
 * and then only read.
 */
using System;

internal sealed class ConnectionSettings
{
    private readonly string mServerName;
    private readonly string mDatabaseName;
    private readonly string mUserName;
    private readonly TimeSpan mTimeout;

    /// <summary>
    /// Arguments are stored as given with no null or range checks, so a null name or a negative
    /// TimeSpan reaches every reader unchanged.
    /// </summary>
    public ConnectionSettings(string serverName, string databaseName, string userName, TimeSpan timeout)
    {
        this.mServerName = serverName;
        this.mDatabaseName = databaseName;
        this.mUserName = userName;
        this.mTimeout = timeout;
    }

    public string GetServerName()
    {
        return mServerName;
    }

    public string GetDatabaseName()
    {
        return mDatabaseName;
    }

    public string GetUserName()
    {
        return mUserName;
    }

    public TimeSpan GetTimeout()
    {
        return mTimeout;
    }
}
