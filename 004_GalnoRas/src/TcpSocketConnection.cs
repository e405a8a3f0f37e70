/*
 * Keeps a TCP connection to one fixed endpoint open in the background. The constructor, and any
 * error reported through SetBlocking, queue a thread-pool loop that creates a socket and waits up
 * to ConnectTimeout for the connect. On failure, the loop logs, sleeps RetryTimeout and retries
 * until it succeeds or Dispose is called. Success calls NotifyFinished, and Socket() calls
 * WaitForSignal before returning the socket. _reconnecting, guarded by _syncRoot, stops concurrent
 * error reports from queuing more than one reconnect loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GalnoRas.Search.Scaling.Configuring;

internal sealed class TcpSocketConnection : AsyncSocketBase, ISocketHost, IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ErrorLogger _log;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly TcpSettings _settings;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IPEndPoint _endPoint;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Net.Sockets.Socket _socket;

    /// <summary>
    /// Set only by SetBlocking when a reconnect begins, and cleared only after a connect succeeds.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _reconnecting;

    /// <summary>
    /// Volatile so the background loop sees the write made by Dispose and stops retrying.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private volatile bool _disposed;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly object _syncRoot = new object();

    public TcpSocketConnection(ErrorLogger log, TcpSettings settings, int bufferSize, IPEndPoint endPoint)
        : base(bufferSize)
    {
        _log = log;
        _settings = settings;
        _endPoint = endPoint;
        Connect();
    }

    public override void Dispose()
    {
        // Set first so a running connect loop stops at its next check and discards any socket it
        // has just opened.
        _disposed = true;
        try
        {
            if (_socket != null)
            {
                try
                {
                    // Shutdown throws SocketException on a socket that never connected; the
                    // finally block still disposes and clears it, and the exception is logged
                    // below.
                    _socket.Shutdown(SocketShutdown.Both);
                }
                finally
                {
                    _socket.Dispose();
                    _socket = null;
                }
            }
        }
        catch (ObjectDisposedException)
        {
        }
        catch (SocketException ex)
        {
            _log.LogError("Shutdown socket error", ex);
        }
    }

    public override System.Net.Sockets.Socket Socket()
    {
        WaitForSignal();
        return _socket;
    }

    public override void SetBlocking(bool isError)
    {
        // Called first whatever the flag is; when the flag is false, nothing else happens.
        ResetAndNotifyStarted(isError);
        if (!isError)
        {
            return;
        }
        lock (_syncRoot)
        {
            // An error report that arrives while a reconnect is pending returns here, so only one
            // loop is queued.
            if (_reconnecting)
            {
                return;
            }
            _reconnecting = true;
        }
        try
        {
            _socket?.Dispose();
            _socket = null;
        }
        catch (Exception e)
        {
            _log.LogError("Dispose socket error", e);
        }
        Connect();
    }

    private void Connect()
    {
        // The thread pool runs the loop, so neither the constructor nor SetBlocking waits for the
        // connection.
        ThreadPool.QueueUserWorkItem(new WaitCallback(Connect));
    }

    private void Connect(object state)
    {
        while (!_disposed)
        {
            try
            {
                _socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream,
                    ProtocolType.Tcp);
                _socket.SendTimeout = _settings.SendTimeout;
                IAsyncResult asyncResult = _socket.BeginConnect(_endPoint, null, null);
                // WaitOne returns false once ConnectTimeout elapses; the socket is dropped and
                // 10060, the WinSock timed-out code, is thrown so the catch block logs it and the
                // loop retries.
                if (!asyncResult.AsyncWaitHandle.WaitOne(_settings.ConnectTimeout, exitContext: true))
                {
                    _socket.Dispose();
                    _socket = null;
                    throw new SocketException(10060);
                }
                _socket.EndConnect(asyncResult);
                // Dispose may have run during the connect, so the new socket is discarded instead
                // of being kept.
                if (_disposed)
                {
                    _socket.Dispose();
                    _socket = null;
                    break;
                }
                // Waiters in Socket() are signalled before _reconnecting is cleared.
                NotifyFinished();
                lock (_syncRoot)
                {
                    _reconnecting = false;
                }
                break;
            }
            catch (Exception e)
            {
                _log.LogError("Connection error", e);
                _socket?.Dispose();
                _socket = null;
            }
            // Reached only after a failure, because every success path breaks out of the loop
            // first.
            System.Threading.Thread.Sleep(_settings.RetryTimeout);
        }
    }
}
