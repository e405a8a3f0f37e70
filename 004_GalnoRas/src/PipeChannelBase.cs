/*
 * Exchanges messages with another process over a pipe, each framed as a 4-byte little-endian
 * length followed by a body whose first varint names the message type. A derived class supplies
 * the pipe. Start2 creates it and starts a background thread that reads frames, decodes each one
 * through the per-type deserializer table filled in the constructor, and passes the message to the
 * message subscribers. Read and decode failures go as text to the error subscribers, and the loop
 * keeps going. WriteMessage may be called from several threads. Stop or Dispose ends reading by
 * disposing the pipe.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;

/// <summary>An IPC channel that exchanges length-prefixed messages over a pipe.</summary>
internal abstract partial class PipeChannelBase : System.IDisposable
{
    /// <summary>
    /// Set by Start2, so Start2 must run before WriteMessage; Stop and Dispose check it for null
    /// before disposing it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IO.Pipes.PipeStream pipeStream;
    /// <summary>
    /// Multicast delegate of message subscribers, changed only through the compare-and-swap loops
    /// below and read by taking a local copy first.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Action<global::IContentSink> messageHandlers;
    /// <summary>
    /// Error text subscribers, handled with the same pattern as the message subscribers.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Action<string> errorHandlers;
    /// <summary>Create pipe.</summary>
    /// <returns>Created pipe to communicate with the other side.</returns>
    protected abstract global::System.IO.Pipes.PipeStream CreatePipeStream();
    /// <summary>
    /// Reused for every outgoing header, which is why writes are serialized by syncRoot.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte[] sendHeader = new byte[4];
    /// <summary>
    /// Guards sendHeader and keeps each header and its body adjacent on the pipe when several
    /// threads send at once.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly object syncRoot = new object();
    /// <summary>
    /// Used only by the reader thread, so it needs no lock.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte[] receiveHeader = new byte[4];
    /// <summary>
    /// Cleared by Stop and Dispose; the read loop checks it before each frame, so it exits after
    /// the current frame or after the exception caused by disposal.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isRunning = true;
    /// <summary>
    /// Maps each message type to the function that builds a message from the rest of the body; a
    /// type with no entry makes HandlePackage throw, which the read loop reports as an error.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::System.Collections.Generic.Dictionary<global::WorkerMessageType, global::System.Func<global::System.IO.Stream, global::IContentSink>> deserializers = new global::System.Collections.Generic.Dictionary<global::WorkerMessageType, global::System.Func<global::System.IO.Stream, global::IContentSink>>();

    /// <summary>Initializes a new instance of the
    ///     <see cref="PipeChannelBase"></see>
    ///     class.</summary>
    public PipeChannelBase()
    {
        // Registers nine message types. The DelegateCache fields are filled on first use and
        // reused by later instances; Dictionary.Add would throw if a type were listed twice.
        AddHandler(global::WorkerMessageType.ExtractDocumentRequest, DelegateCache.ExtractDocumentRequestFactory ?? (DelegateCache.ExtractDocumentRequestFactory = DelegateCache.Instance.CreateExtractDocumentRequest));
        AddHandler(global::WorkerMessageType.ExtractSuccessResponse, DelegateCache.ExtractSuccessResponseFactory ?? (DelegateCache.ExtractSuccessResponseFactory = DelegateCache.Instance.CreateExtractSuccessResponse));
        AddHandler(global::WorkerMessageType.ExtractFailedResponse, DelegateCache.ExtractFailedResponseFactory ?? (DelegateCache.ExtractFailedResponseFactory = DelegateCache.Instance.CreateExtractFailedResponse));
        AddHandler(global::WorkerMessageType.SendLicense, DelegateCache.SendLicenseFactory ?? (DelegateCache.SendLicenseFactory = DelegateCache.Instance.CreateSendLicense));
        AddHandler(global::WorkerMessageType.SendMessage, DelegateCache.SendMessageFactory ?? (DelegateCache.SendMessageFactory = DelegateCache.Instance.CreateSendMessage));
        AddHandler(global::WorkerMessageType.ImagePreparing, DelegateCache.ImagePreparingFactory ?? (DelegateCache.ImagePreparingFactory = DelegateCache.Instance.CreateImagePreparing));
        AddHandler(global::WorkerMessageType.PasswordRequest, DelegateCache.PasswordRequestFactory ?? (DelegateCache.PasswordRequestFactory = DelegateCache.Instance.CreatePasswordRequest));
        AddHandler(global::WorkerMessageType.PasswordResponse, DelegateCache.PasswordResponseFactory ?? (DelegateCache.PasswordResponseFactory = DelegateCache.Instance.CreatePasswordResponse));
        AddHandler(global::WorkerMessageType.StopClient, DelegateCache.StopClientFactory ?? (DelegateCache.StopClientFactory = DelegateCache.Instance.CreateStopClient));
    }

    /// <summary>Adds a handler that is called when a message is received.</summary>
    /// <param name="handler">The event handler.</param>
    public void AddErrorHandler(global::System.Action<global::IContentSink> handler)
    {
        // Although named AddErrorHandler, this overload subscribes to received messages. The loop
        // retries whenever another thread changed the field between the read and the swap, so
        // concurrent subscriptions are not lost.
        global::System.Action<global::IContentSink> handlers2 = messageHandlers;
        global::System.Action<global::IContentSink> handlers2a;
        do
        {
            handlers2a = handlers2;
            global::System.Action<global::IContentSink> value2 = (global::System.Action<global::IContentSink>)global::System.Delegate.Combine(handlers2a, handler);
            handlers2 = global::System.Threading.Interlocked.CompareExchange(ref messageHandlers, value2, handlers2a);
        }
        while (handlers2 != handlers2a);
    }

    /// <summary>Removes a handler.</summary>
    /// <param name="handler">The event handler.</param>
    public void RemoveErrorHandler(global::System.Action<global::IContentSink> handler)
    {
        // Unsubscribes from received messages with the same retry loop; Delegate.Remove leaves the
        // list unchanged when the handler is absent, and otherwise removes its last occurrence.
        global::System.Action<global::IContentSink> handlers2 = messageHandlers;
        global::System.Action<global::IContentSink> handlers2a;
        do
        {
            handlers2a = handlers2;
            global::System.Action<global::IContentSink> value2 = (global::System.Action<global::IContentSink>)global::System.Delegate.Remove(handlers2a, handler);
            handlers2 = global::System.Threading.Interlocked.CompareExchange(ref messageHandlers, value2, handlers2a);
        }
        while (handlers2 != handlers2a);
    }

    /// <summary>Adds logging handler.</summary>
    /// <param name="handler">The event handler.</param>
    public void AddErrorHandler(global::System.Action<string> handler)
    {
        // Subscribes to error text, the string form of each exception caught by the read loop.
        global::System.Action<string> handlers2 = errorHandlers;
        global::System.Action<string> handlers2a;
        do
        {
            handlers2a = handlers2;
            global::System.Action<string> value2 = (global::System.Action<string>)global::System.Delegate.Combine(handlers2a, handler);
            handlers2 = global::System.Threading.Interlocked.CompareExchange(ref errorHandlers, value2, handlers2a);
        }
        while (handlers2 != handlers2a);
    }

    /// <summary>Removes logging handler.</summary>
    /// <param name="handler">The event handler.</param>
    public void RemoveErrorHandler(global::System.Action<string> handler)
    {
        // Unsubscribes from error text with the same retry loop.
        global::System.Action<string> handlers2 = errorHandlers;
        global::System.Action<string> handlers2a;
        do
        {
            handlers2a = handlers2;
            global::System.Action<string> value2 = (global::System.Action<string>)global::System.Delegate.Remove(handlers2a, handler);
            handlers2 = global::System.Threading.Interlocked.CompareExchange(ref errorHandlers, value2, handlers2a);
        }
        while (handlers2 != handlers2a);
    }

    /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
    public void Dispose()
    {
        // Same effect as Stop; the reader thread is not joined, so a handler may still be running
        // when Dispose returns.
        isRunning = false;
        if (pipeStream != null)
            pipeStream.Dispose();
    }

    /// <summary>Creates the pipe and starts listening on it.</summary>
    public virtual void Start2()
    {
        // The pipe exists before the thread starts, so ReadLoop never begins with a null stream.
        pipeStream = CreatePipeStream();
        lock (syncRoot)
        {
            var th1 = new global::System.Threading.Thread(ReadLoop);
            // A background thread does not keep the process alive once the foreground threads have
            // ended.
            th1.IsBackground = true;
            th1.Start(null);
        }
    }

    /// <summary>Stops listening.</summary>
    public virtual void Stop()
    {
        isRunning = false;
        // Abort listening thread by making the blocking pipe stream throw an exception via disposal.
        if (pipeStream != null)
            pipeStream.Dispose();
    }

    /// <summary>Sends the specified message.</summary>
    /// <param name="msg">The message.</param>
    public void WriteMessage(global::IContentSink msg)
    {
        lock (syncRoot)
        {
            // Send the package header consisting of message length (4 bytes, little endian).
            byte[] bytes1 = msg.Serialize();
            // Worked example: a 300-byte body gives header bytes 44, 1, 0, 0, because 300 = 1 *
            // 256 + 44.
            sendHeader[0] = (byte)bytes1.Length;
            sendHeader[1] = (byte)(bytes1.Length >> 8);
            sendHeader[2] = (byte)(bytes1.Length >> 16);
            sendHeader[3] = (byte)(bytes1.Length >> 24);
            WriteBytes(sendHeader);
            WriteBytes(bytes1);
        }
    }

    private void WriteBytes(byte[] bytes)
    {
        pipeStream.Write(bytes, 0, bytes.Length);
    }

    private void ReadLoop(object obj)
    {
        while (isRunning)
        {
            try
            {
                // Wait for a package header with length info.
                int offset = 0;
                // Read may return fewer bytes than requested, so the loop continues until all four
                // header bytes have arrived.
                while (offset < receiveHeader.Length)
                {
                    int read = pipeStream.Read(receiveHeader, offset, receiveHeader.Length - offset);
                    // A closed pipe returns 0 from Read; no more messages can arrive.
                    if (read <= 0)
                        return;
                    offset += read;
                }

                // Read entire package with the given length.
                int length = receiveHeader[0] | (receiveHeader[1] << 8) | (receiveHeader[2] << 16) | (receiveHeader[3] << 24);
                // The length is rebuilt in little-endian order; a top header byte of 128 or more
                // sets the sign bit, and the resulting negative length is rejected here and
                // reported through the error subscribers.
                if (length < 0)
                    throw new global::System.IO.InvalidDataException("Invalid message length: " + length);
                byte[] bytes1 = ReadPackage(length);

                // Handle package.
                HandlePackage(bytes1);
            }
            catch (global::System.ObjectDisposedException)
            {
                // The stream was closed
            }
            catch (global::System.Exception e1)
            {
                // Other failures, including unknown message types and bodies cut short, are
                // reported as text, and the loop goes on to the next frame while isRunning holds.
                OnError(e1.ToString());
            }
        }
    }

    /// <summary>
    /// Reads exactly length bytes in chunks of at most 81920, so a large declared length does not
    /// allocate one buffer of that size before any data arrives. A length of 0 returns an empty
    /// array, and a pipe that closes partway through the body throws EndOfStreamException.
    /// </summary>
    private byte[] ReadPackage(int length)
    {
        using (global::System.IO.MemoryStream package = new global::System.IO.MemoryStream())
        {
            byte[] buffer = new byte[global::System.Math.Min(length, 81920)];
            int remaining = length;
            while (remaining > 0)
            {
                int read = pipeStream.Read(buffer, 0, global::System.Math.Min(buffer.Length, remaining));
                if (read <= 0)
                    throw new global::System.IO.EndOfStreamException();
                package.Write(buffer, 0, read);
                remaining -= read;
            }
            return package.ToArray();
        }
    }

    private void HandlePackage(byte[] bytes)
    {
        // After the varint type is read, the stream is left positioned at the message payload for
        // the deserializer.
        global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(bytes);
        global::WorkerMessageType messageType = (global::WorkerMessageType)global::BinarySerializer.ReadVarInt(stream);
        global::IContentSink msg1 = deserializers[messageType](stream);
        // Invoke the handlers.
        global::System.Action<global::IContentSink> handlers2 = messageHandlers;
        // The local copy keeps a concurrent unsubscribe from nulling the field between the check
        // and the call; handlers run on the reader thread.
        if (handlers2 != null)
            handlers2(msg1);
    }

    private void AddHandler(global::WorkerMessageType msgType, global::System.Func<global::System.IO.Stream, global::IContentSink> deserializer)
    {
        deserializers.Add(msgType, deserializer);
    }

    private void OnError(string entry)
    {
        // Uses the same snapshot pattern; with no error subscribers, the text is dropped.
        global::System.Action<string> handlers2 = errorHandlers;
        if (handlers2 != null)
            handlers2(entry);
    }

    [System.Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Static and filled lazily, so all instances share them; the constructor assigns each one
        /// the first time an instance is built.
        /// </summary>
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> ExtractDocumentRequestFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> ExtractSuccessResponseFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> ExtractFailedResponseFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> SendLicenseFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> SendMessageFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> ImagePreparingFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> PasswordRequestFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> PasswordResponseFactory;
        public static global::System.Func<global::System.IO.Stream, global::IContentSink> StopClientFactory;
        /// <summary>
        /// Supplies the Create methods that become the cached deserializers.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();
    }
}
