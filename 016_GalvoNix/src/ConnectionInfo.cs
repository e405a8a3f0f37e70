namespace GalvoNix
{
    /// <summary>
    /// The connection details KHData.ConnectionInfo hands out, each field encrypted with KDEncryption.
    /// </summary>
    public class ConnectionInfo
    {
        public string DBType;
        public string Server;
        public string Port;
        public string Database;
        public string ConnectionString;
    }
}
