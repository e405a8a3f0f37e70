/*
 * Forwards reads, incoming data and flushes to a PacketTransport, and on failure closes the
 * transport with a code and surfaces that code as a CodecException2. The two read methods and
 * OnDataReceived first check their buffer arguments, then call the transport inside one shared
 * catch ladder. A CodecException2 closes with its own code and is rethrown, while StoreException
 * and socket timeouts pass through without closing. An IOException closes with 80 and is rethrown
 * unchanged, and any other failure closes with 80 and is rethrown wrapped in a CodecException2
 * carrying 80. The count queries and Flush pass straight through.
 */
using System;
using System.IO;
using System.Net.Sockets;

/// <summary>
/// Wraps a packet transport and turns its failures into alert codes.
/// </summary>
internal sealed class SocketStreamWrapper : StreamEndpoint, IChecksumSource2, IChecksumWriter, IFlushable
{
    private readonly PacketTransport m_transport;
    /// <summary>
    /// When true, the two read methods turn a CodecException2 with code 20 into a return value of
    /// -1 without closing the transport; OnDataReceived ignores this flag.
    /// </summary>
    private readonly bool m_endOnCloseCode;

    internal SocketStreamWrapper(PacketTransport transport, bool endOnCloseCode)
    {
        m_transport = transport;
        m_endOnCloseCode = endOnCloseCode;
    }

    public int GetWritableCount()
    {
        return m_transport.GetWritableCount();
    }

    public int GetReadableCount()
    {
        return m_transport.GetReadableCount();
    }

    public int Read(byte[] buffer, int offset, int count, int timeout)
    {
        return ReadCore(buffer, offset, count, timeout, null);
    }

    public int ReadCore(byte[] buffer, int offset, int count, int timeout, NodeCallback callback)
    {
        if (buffer == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077824510));
        // The offset must index into the buffer, so an offset equal to the length fails even with
        // count 0, and an empty buffer is always rejected.
        if (offset < 0 || offset >= buffer.Length)
            throw new ArgumentException(StringTable2.Lookup(-2077824449) + offset.ToString(), StringTable2.Lookup(-2077824480));
        // Count may run up to the end of the buffer: for length 10 and offset 4, counts 0 to 6
        // pass and 7 throws.
        if (count < 0 || count > buffer.Length - offset)
            throw new ArgumentException(StringTable2.Lookup(-2077824419) + count.ToString(), StringTable2.Lookup(-2077824442));
        // Only negative timeouts are refused; zero passes through to ReceiveLoop.
        if (timeout < 0)
            throw new ArgumentException(StringTable2.Lookup(-2077764784), StringTable2.Lookup(-2077824397));

        try
        {
            return m_transport.ReceiveLoop(buffer, offset, count, timeout, callback);
        }
        catch (CodecException2 codecError)
        {
            // This check runs before CloseWithCode, so with the flag set a code 20 error leaves
            // the transport open and the caller sees -1.
            if (m_endOnCloseCode && 20 == codecError.GetCode())
                return -1;
            m_transport.CloseWithCode(codecError.GetCode());
            throw;
        }
        catch (StoreException)
        {
            // Placed ahead of the general catch, so a StoreException leaves unchanged and the
            // transport stays open.
            throw;
        }
        catch (SocketException socketError)
        {
            // A timeout is rethrown without closing the transport, so the transport stays usable
            // for a later call; other socket errors close it.
            if (ArrayHelper.IsTimeout(socketError))
                throw;
            m_transport.CloseWithCode((short)80);
            // A CodecException2 thrown from a catch block isn't caught by the sibling catch
            // clauses, so it leaves this method as is.
            throw new CodecException2((short)80, socketError);
        }
        catch (IOException)
        {
            // Unlike the general case below, the transport is closed but the original IOException
            // is rethrown rather than wrapped.
            m_transport.CloseWithCode((short)80);
            throw;
        }
        catch (Exception error)
        {
            m_transport.CloseWithCode((short)80);
            throw new CodecException2((short)80, error);
        }
    }

    /// <summary>
    /// Uses the same checks and catch ladder as ReadCore, but takes no timeout argument and reads
    /// through ReceiveBuffered.
    /// </summary>
    public int ReadWithState(byte[] buffer, int offset, int count, NodeCallback callback)
    {
        if (buffer == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077824408));
        if (offset < 0 || offset >= buffer.Length)
            throw new ArgumentException(StringTable2.Lookup(-2077824449) + offset.ToString(), StringTable2.Lookup(-2077824411));
        if (count < 0 || count > buffer.Length - offset)
            throw new ArgumentException(StringTable2.Lookup(-2077824419) + count.ToString(), StringTable2.Lookup(-2077824366));

        try
        {
            return m_transport.ReceiveBuffered(buffer, offset, count, callback);
        }
        catch (CodecException2 codecError)
        {
            if (m_endOnCloseCode && 20 == codecError.GetCode())
                return -1;
            m_transport.CloseWithCode(codecError.GetCode());
            throw;
        }
        catch (StoreException)
        {
            throw;
        }
        catch (SocketException socketError)
        {
            if (ArrayHelper.IsTimeout(socketError))
                throw;
            m_transport.CloseWithCode((short)80);
            throw new CodecException2((short)80, socketError);
        }
        catch (IOException)
        {
            m_transport.CloseWithCode((short)80);
            throw;
        }
        catch (Exception error)
        {
            m_transport.CloseWithCode((short)80);
            throw new CodecException2((short)80, error);
        }
    }

    public void OnDataReceived(byte[] buffer, int offset, int count)
    {
        if (buffer == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077824369));
        if (offset < 0 || offset >= buffer.Length)
            throw new ArgumentException(StringTable2.Lookup(-2077824449) + offset.ToString(), StringTable2.Lookup(-2077824380));
        if (count < 0 || count > buffer.Length - offset)
            throw new ArgumentException(StringTable2.Lookup(-2077824419) + count.ToString(), StringTable2.Lookup(-2077824335));

        try
        {
            m_transport.OnDataReceived(buffer, offset, count);
        }
        catch (CodecException2 codecError)
        {
            // Here every CodecException2 closes the transport and is rethrown; this method returns
            // nothing, so there is no code 20 shortcut.
            m_transport.CloseWithCode(codecError.GetCode());
            throw;
        }
        catch (StoreException)
        {
            throw;
        }
        catch (SocketException socketError)
        {
            if (ArrayHelper.IsTimeout(socketError))
                throw;
            m_transport.CloseWithCode((short)80);
            throw new CodecException2((short)80, socketError);
        }
        catch (IOException)
        {
            m_transport.CloseWithCode((short)80);
            throw;
        }
        catch (Exception error)
        {
            m_transport.CloseWithCode((short)80);
            throw new CodecException2((short)80, error);
        }
    }

    public void Flush()
    {
        m_transport.Flush();
    }
}
