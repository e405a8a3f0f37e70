using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// One background thread drains the queue. The lock guards only the queue, and the event wakes the
/// worker.
/// </summary>
internal sealed class AsyncDataSender : System.IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ErrorLogger _logger;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ISocketHost _sender;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Queue<TitledPosition> _requests = new Queue<TitledPosition>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AutoResetEvent _wait = new AutoResetEvent(false);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object _syncLock = new object();

    public AsyncDataSender(ErrorLogger logger, ISocketHost sender)
    {
        _logger = logger;
        _sender = sender;
        // A background thread does not keep the process alive.
        new Thread(SendMessages) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        _wait.Dispose();
    }

    public void Enqueue(TitledPosition message)
    {
        lock (_syncLock)
        {
            _requests.Enqueue(message);
        }
        SendIfAvailable();
    }

    private void SendMessages()
    {
        while (true)
        {
            try
            {
                _wait.WaitOne();
            }
            catch (System.ObjectDisposedException)
            {
            }
            TitledPosition request;
            lock (_syncLock)
            {
                // An AutoResetEvent collapses several Set calls into one wake-up. The worker
                // therefore signals itself after each message to keep draining.
                if (_requests.Count <= 0)
                {
                    continue;
                }
                request = _requests.Dequeue();
            }

            byte[] response;
            try
            {
                response = FileHelper2.ReadWithRetry(request.GetTitle(), this._logger, true);
            }
            catch (System.Exception e)
            {
                this._logger.Error("Error reading data from disk", e);
                // A request whose file cannot be read is dropped, not re-queued.
                continue;
            }
            try
            {
                SocketWriter.Send(_sender.Socket(), response);
                _sender.SetBlocking(false);
            }
            catch (System.Exception e)
            {
                _logger.Error("Error sending data", e);
                _sender.SetBlocking(true);

                lock (_syncLock)
                {
                    // A failed request goes to the tail of the queue, so it may be sent after
                    // later messages.
                    _requests.Enqueue(request);
                }
            }

            SendIfAvailable();
        }
    }

    private void SendIfAvailable()
    {
        try
        {
            // Set throws after Dispose, and that case is ignored.
            _wait.Set();
        }
        catch (System.ObjectDisposedException)
        {
            return;
        }
    }
}
