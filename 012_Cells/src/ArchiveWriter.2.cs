/*
 * Writes entries into an archive on an underlying stream and exposes itself as a write-only
 * Stream. CreateEntry finishes any previous entry, sets up a new one from the writer's settings
 * and defers its header. The first Write or WriteByte writes that header and opens the entry's
 * output streams; CloseCurrentEntry writes a header-only entry when no data came. Entries collect
 * in a table keyed by abud(). Dispose or Complete closes the last entry and passes them all to
 * ZipArchiveWriter.WriteArchive. Checks that set faulted make Dispose and Complete skip writing
 * the archive.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class ArchiveWriter : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ByteValue2 fileHeader;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArchiveFlags extraInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EntryOptions entryOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string comment;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream baseStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PackageEntry currentEntry;
    /// <summary>
    /// With codec None, WriteEntryHeader rejects more than 65534 entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CompressionLevel codec;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Hashtable entries;
    /// <summary>
    /// Counts entries added to the table; it grows when a header is written, not when an entry is
    /// created.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int entryCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ContentReader2 compressionLevel;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool leaveOpen;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;
    /// <summary>
    /// Set by the disposal, state, buffer, duplicate-name and entry-count checks before they throw;
    /// once set, Dispose and Complete write no archive.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool faulted;
    /// <summary>
    /// Becomes true once any closed entry reports abuh() of 1, and never turns back.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool anyFlaggedEntry;
    /// <summary>
    /// Holds the result of WriteArchive from Dispose or Finish.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool archiveWritten;
    /// <summary>
    /// These three streams are produced when the header of an entry that accepts data is written.
    /// They are handed back to that entry on close and then cleared.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TrackingStream entryTrackingStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream entryInnerStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BoundedStream entryOutputStream;
    /// <summary>
    /// True from CreateEntry until the header is written, so the header goes out exactly once: at
    /// the first write or at close.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool headerPending;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string archiveName;
    /// <summary>
    /// Starts as the same pooled encoding DefaultEncoding returns; each new entry receives the
    /// value current at its creation.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Encoding encoding = Encoding.GetEncoding(StringPool.Lookup(-188247709));

    public ArchiveWriter(Stream stream, bool leaveOpen) : this(stream, leaveOpen, null)
    {
    }

    private ArchiveWriter(Stream stream, bool leaveOpen, string name)
    {
        // A base stream that cannot be read is wrapped in TrackingStream. Dispose unwraps it
        // again, disposing the wrapper and applying leaveOpen to the inner stream.
        Stream output = !stream.CanRead ? new TrackingStream(stream) : stream;
        this.baseStream = output;
        this.SetFileHeader(ByteValue2.Store);
        this.SetExtraInfo(ArchiveFlags.Default);
        this.entries = new Hashtable();
        this.codec = CompressionLevel.None;
        this.leaveOpen = leaveOpen;
        // A null name falls back to a pooled default, which ToString and GetArchiveName then
        // report.
        this.archiveName = name ?? StringPool.Lookup(-188246263);
        this.comment = AppInfo.GetTextFour();
    }

    public override string ToString()
    {
        return string.Format(StringPool.Lookup(-188246242), this.archiveName, this.leaveOpen);
    }

    public ByteValue2 GetFileHeader()
    {
        return this.fileHeader;
    }

    public void SetFileHeader(ByteValue2 value)
    {
        this.fileHeader = value;
    }

    public ArchiveFlags GetExtraInfo()
    {
        return this.extraInfo;
    }

    public void SetExtraInfo(ArchiveFlags value)
    {
        this.extraInfo = value;
    }

    public string GetComment()
    {
        return this.comment;
    }

    public void SetComment(string value)
    {
        // After disposal the comment can no longer change, and the attempt also marks the writer
        // faulted.
        if (this.disposed)
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246078));
        }
        this.comment = value;
    }

    public CompressionLevel GetCodec()
    {
        return this.codec;
    }

    public void SetCodec(CompressionLevel value)
    {
        if (this.disposed)
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246078));
        }
        this.codec = value;
    }

    public Encoding GetEncoding()
    {
        return this.encoding;
    }

    public void SetEncoding(Encoding value)
    {
        this.encoding = value;
    }

    public ContentReader2 GetCompressionLevel()
    {
        return this.compressionLevel;
    }

    public void SetCompressionLevel(ContentReader2 value)
    {
        this.compressionLevel = value;
    }

    public static Encoding DefaultEncoding()
    {
        return Encoding.GetEncoding(StringPool.Lookup(-188247709));
    }

    private void EnsureUniqueEntry(PackageEntry entry)
    {
        // Checked in CreateEntry, before WriteEntryHeader adds the entry. Otherwise Hashtable.Add
        // there would throw on a repeated key without marking the writer faulted.
        if (this.entries.ContainsKey(entry.abud()))
        {
            this.faulted = true;
            throw new ArgumentException(string.Format(StringPool.Lookup(-188246100), entry.abud()));
        }
    }

    internal Stream GetBaseStream()
    {
        return this.baseStream;
    }

    internal string GetArchiveName()
    {
        return this.archiveName;
    }

    public override void WriteByte(byte value)
    {
        if (this.disposed)
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246078));
        }
        // Data needs an entry opened by CreateEntry, and entries whose abum() is true accept none.
        if (this.currentEntry == null)
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246425));
        }
        if (this.currentEntry.abum())
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246440));
        }
        // The first byte of an entry triggers the deferred header with finish false, so the entry
        // stays open for data.
        if (this.headerPending)
        {
            this.WriteEntryHeader(false);
        }
        this.entryOutputStream.WriteByte(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.disposed)
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246078));
        }
        if (buffer == null)
        {
            this.faulted = true;
            throw new ArgumentNullException(StringPool.Lookup(-188246504));
        }
        if (this.currentEntry == null)
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246425));
        }
        if (this.currentEntry.abum())
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246440));
        }
        // Same deferred-header step as WriteByte; a zero-count write still writes the header.
        if (this.headerPending)
        {
            this.WriteEntryHeader(false);
        }
        this.entryOutputStream.Write(buffer, offset, count);
    }

    public PackageEntry CreateEntry(string name)
    {
        // Null or empty names throw before the disposed check and do not mark the writer faulted.
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(StringPool.Lookup(-188246291));
        }
        if (this.disposed)
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246078));
        }
        // Finishing the previous entry first keeps only one entry open at a time, so its bytes all
        // precede the new entry's.
        this.CloseCurrentEntry();
        this.currentEntry = PackageEntry.abty(name);
        this.currentEntry.abso = new ResourceLocator2(this);
        if (!this.baseStream.CanSeek)
        {
            this.currentEntry.abrs |= 8;
        }
        // Three separate DateTime.Now reads, so the three timestamps can differ by a few ticks.
        this.currentEntry.abtw(DateTime.Now, DateTime.Now, DateTime.Now);
        // The entry receives the writer's header, flags, encoding and ContentReader2 as they stand
        // at this call.
        this.currentEntry.abtw(this.GetFileHeader());
        this.currentEntry.abtw(this.GetExtraInfo());
        this.currentEntry.abtw(this.GetEncoding());
        this.currentEntry.abtw(this.GetCompressionLevel());
        // Names ending with the pooled suffix also get the parameterless abtw call.
        if (name.EndsWith(StringPool.Lookup(-187744852)))
        {
            this.currentEntry.abtw();
        }
        this.currentEntry.abtw((this.entryOptions & EntryOptions.Unicode) != 0);
        this.currentEntry.abty((this.entryOptions & EntryOptions.Zip64) != 0);
        // If the name repeats, faulted is set and currentEntry still refers to the rejected entry.
        this.EnsureUniqueEntry(this.currentEntry);
        this.headerPending = true;
        return this.currentEntry;
    }

    private void WriteEntryHeader(bool finish)
    {
        // An entry joins the table only when its header is written. An entry followed directly by
        // Dispose still joins, because CloseCurrentEntry writes its header.
        this.entries.Add(this.currentEntry.abud(), this.currentEntry);
        this.entryCount++;
        // The limit is checked after the add: with codec None, the 65535th entry is already in the
        // table when the exception is raised.
        if ((this.entryCount > 65534) && (this.codec == CompressionLevel.None))
        {
            this.faulted = true;
            throw new InvalidOperationException(StringPool.Lookup(-188246282));
        }
        // finish is true only when called from CloseCurrentEntry, which means no data was written.
        // It selects 99 and 0L instead of 0 and -1L.
        this.currentEntry.abtw(this.baseStream, finish ? 99 : 0);
        this.currentEntry.abve();
        if (!this.currentEntry.abum())
        {
            // Entries whose abum() is true get no output streams, so the three fields stay null
            // for them.
            this.currentEntry.abtw(this.baseStream, finish ? 0L : -1L, out this.entryTrackingStream, out this.entryInnerStream, out this.entryOutputStream);
        }
        this.headerPending = false;
    }

    private void CloseCurrentEntry()
    {
        if (this.currentEntry != null)
        {
            // A header still pending here means the entry received no data, so its header is
            // written in finished form.
            if (this.headerPending)
            {
                this.WriteEntryHeader(true);
            }
            // The entry finalizes with the streams opened alongside its header, which are null for
            // entries that took no data; abur then runs on the base stream.
            this.currentEntry.abtw(this.baseStream, this.entryTrackingStream, this.entryInnerStream, this.entryOutputStream);
            this.currentEntry.abur(this.baseStream);
            if (this.currentEntry.abuh() != 2)
            {
                this.anyFlaggedEntry = this.anyFlaggedEntry || (this.currentEntry.abuh() == 1);
            }
            // Clearing the streams keeps the next entry from reusing this entry's outputs;
            // currentEntry itself stays set.
            this.entryTrackingStream = null;
            this.entryInnerStream = null;
            this.entryOutputStream = null;
        }
    }

    public override void Close()
    {
        // Closing goes through Dispose(true), so it also writes the archive unless the writer is
        // faulted.
        this.Dispose(true);
    }

    /// <summary>
    /// Only with disposing true and not faulted: completes the open entry and writes the archive.
    /// With disposing true the output is then released. disposed is set in every case, so later calls throw.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!this.disposed)
        {
            if (disposing)
            {
                if (!this.faulted)
                {
                    this.CloseCurrentEntry();
                    this.archiveWritten = ZipArchiveWriter.WriteArchive(this.baseStream, this.entries.Values, 1u, this.codec, this.GetComment(), new ResourceLocator2(this));
                }
                Stream stream = null;
                // When the constructor wrapped the stream, the wrapper is always disposed here,
                // and leaveOpen decides only about the caller's stream.
                TrackingStream tracking = this.baseStream as TrackingStream;
                if (tracking != null)
                {
                    stream = tracking.GetBaseStream();
                    tracking.Dispose();
                }
                else
                {
                    stream = this.baseStream;
                }
                if (!this.leaveOpen)
                {
                    stream.Dispose();
                }
                this.baseStream = null;
            }
            this.disposed = true;
        }
    }

    /// <summary>
    /// Works like Dispose(true) but does not release the base stream: the archive is written unless
    /// faulted, and disposed is set so later writes throw. A later Dispose then does nothing, so
    /// the base stream is not disposed even when leaveOpen is false.
    /// </summary>
    private void Finish()
    {
        if (!this.disposed)
        {
            if (!this.faulted)
            {
                this.CloseCurrentEntry();
                this.archiveWritten = ZipArchiveWriter.WriteArchive(this.baseStream, this.entries.Values, 1u, this.codec, this.GetComment(), new ResourceLocator2(this));
            }
            this.disposed = true;
        }
    }

    public void Complete()
    {
        this.Finish();
    }

    public override bool CanRead
    {
        get
        {
            return false;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }

    public override long Length
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override long Position
    {
        get
        {
            return this.baseStream.Position;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Does not reach the entry or base streams.
    /// </summary>
    public override void Flush()
    {
    }

    public void Touch()
    {
    }

    public override int ReadByte()
    {
        throw new NotSupportedException(StringPool.Lookup(-187749663));
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException(StringPool.Lookup(-187749663));
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException(StringPool.Lookup(-188246340));
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }
}
