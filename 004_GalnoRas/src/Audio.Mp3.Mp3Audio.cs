/*
 * Wraps a seekable stream of MP3 data as a named resource, accepted only if its first three bytes
 * look like an MPEG frame sync or an ID3 tag. The stream position at construction is kept as the
 * start offset, and each accessor seeks back to it, so the binary content, Base64 text and file
 * save all begin at the same byte. The Base64 text is cached after its first build. Dispose closes
 * the stream only when this instance owns it, clears the cached state and raises Disposed once;
 * its handlers are added and removed with lock-free compare-and-swap loops.
 */
using System;
using System.IO;

internal sealed class AudioResource : IResourceHandle, GalnoRas.Viewer.IAuxDisposable, IDisposable, IEquatable<IResourceHandle>, IEquatable<AudioResource>
{
    public static bool IsMp3Stream(Stream stream)
    {
        StreamGuard.ValidateReadableStream(stream, true);

        // The position is saved and restored so that the sniff leaves the caller's stream where it
        // was.
        var position = stream.Position;
        var reader = new BufferedStreamReader2(stream, 3);
        var header = reader.ReadBytes(3);
        stream.Position = position;
        return IsMp3Header(header);
    }

    private static bool IsMp3Header(byte[] header)
    {
        // A first byte of 0xFF with the top four bits of the second byte set matches an MPEG audio
        // frame sync.
        if (header[0] == 0xFF && (header[1] >> 4) == 0x0F)
            return true;

        // The bytes 0x49 0x44 0x33 are ASCII "ID3", the start of an ID3v2 tag that may come before
        // the audio frames.
        if (header[0] != 0x49)
            return false;

        if (header[1] == 0x44)
            return header[2] == 0x33;

        return false;
    }

    private readonly string name;
    private long streamPosition;
    private string resourceString;
    private Stream stream;
    private readonly bool streamOwner;
    private bool disposed;
    private EventHandler disposedHandler;
    private readonly AudioFormat format = AudioFormat.GetMp3();

    public AudioResource(string name, Stream binaryContent, bool leaveStreamOpen)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            throw new ArgumentException("Name of MP3 content cannot be empty", "name");

        // When leaveStreamOpen is false, this instance owns the stream and closes it in Dispose.
        this.streamOwner = !leaveStreamOpen;

        StreamGuard.ValidateReadableStream(binaryContent, true);
        this.streamPosition = binaryContent.Position;

        var reader = new BufferedStreamReader2(binaryContent, 3);
        var header = reader.ReadBytes(3);
        // The rewind after the sniff keeps the recorded start offset as the stream's current
        // position.
        binaryContent.Position = this.streamPosition;

        if (!IsMp3Header(header))
            throw new ArgumentException("Binary content is not a MP3 content", "binaryContent");

        // The extension is stripped and FullFileName rebuilds it from the format, so "song.mp3" is
        // stored as "song".
        this.name = Path.GetFileNameWithoutExtension(name);
        this.stream = binaryContent;
    }

    public string ResourceName
    {
        get { return name; }
    }

    public string FullFileName
    {
        get { return name + "." + format.FileExtension; }
    }

    IFormatDescriptor IResourceHandle.Format
    {
        get { return this.format; }
    }

    public AudioFormat GetFormatInfo()
    {
        return this.format;
    }

    public Stream GetBinaryContent()
    {
        if (disposed)
            throw new ObjectDisposedException("Mp3Audio");

        stream.Position = streamPosition;
        return stream;
    }

    public string GetTextualContent()
    {
        if (disposed)
            throw new ObjectDisposedException("Mp3Audio");

        // The cached text lasts until Dispose clears it, so later changes to the stream's bytes
        // are not reflected.
        if (resourceString != null)
            return resourceString;

        stream.Position = streamPosition;
        resourceString = Base64DataUri.EncodeStreamToBase64(stream, true);
        stream.Position = streamPosition;
        return resourceString;
    }

    public void Save3(string filePath)
    {
        if (disposed)
            throw new ObjectDisposedException("Mp3Audio");

        using (FileStream fileStream = File.Create(filePath))
        {
            stream.Position = streamPosition;
            Stream audioSource = GetBinaryContent();
            StreamGuard.CopyStream(audioSource, fileStream, true);
        }
    }

    public bool Equals(IResourceHandle other)
    {
        // This compares references only, so two instances over the same stream are never equal.
        return (object)this == (object)other;
    }

    public bool Equals(AudioResource other)
    {
        // No == operator is declared in this class, so this is also reference equality.
        return this == other;
    }

    public void Dispose()
    {
        if (disposed)
            return;

        if (streamOwner)
            stream.Dispose();

        stream = null;
        resourceString = null;
        disposed = true;

        // Copying the handler to a local keeps a concurrent remove from nulling it between the
        // check and the call.
        var disposedCopy = disposedHandler;
        if (disposedCopy != null)
            disposedCopy(this, EventArgs.Empty);
    }

    public bool IsDisposed
    {
        get { return disposed; }
    }

    public event EventHandler Disposed
    {
        add
        {
            EventHandler original;
            EventHandler current = disposedHandler;
            do
            {
                original = current;
                EventHandler updated = (EventHandler)Delegate.Combine(original, value);
                // If another thread changed the handler since it was read, CompareExchange returns
                // that newer value and the loop retries the combine on it.
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref disposedHandler, updated, original);
            } while (original != current);
        }
        remove
        {
            EventHandler original;
            EventHandler current = disposedHandler;
            do
            {
                original = current;
                EventHandler updated = (EventHandler)Delegate.Remove(original, value);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref disposedHandler, updated, original);
            } while (original != current);
        }
    }

}
