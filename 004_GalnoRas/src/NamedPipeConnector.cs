/*
 * Opens the client end of a two-way, asynchronous named pipe on the local machine, named by the
 * server id.
 */
using System.IO.Pipes;

internal sealed class NamedPipeConnector : PipeChannelBase
{
    private readonly string _serverId;

    public NamedPipeConnector(string serverId)
    {
        _serverId = serverId;
    }

    protected override PipeStream CreatePipeStream()
    {
        // Connect without a timeout blocks until the server end accepts the connection.
        var client = new NamedPipeClientStream(".", _serverId, PipeDirection.InOut, PipeOptions.Asynchronous);
        client.Connect();

        return client;
    }
}
