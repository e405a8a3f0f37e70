/*
 * Wraps one source object that may be a DocumentSource, a FileSource2 or a StreamSource2, and
 * forwards each request to whichever it is. Every getter checks the document source first, so it
 * wins if the object matches several types. Stream sources answer only some requests; others throw
 * NotSupportedException or give null or a default value.
 */
using System;
using System.IO;
using System.Text;

internal sealed class SourceAccessor
{
    private DocumentSource documentSource;

    private FileSource2 fileSource;

    private StreamSource2 streamSource;

    public SourceAccessor(object source)
    {
        // Each cast yields null on a mismatch, so an object of none of the three types leaves all
        // three fields null.
        this.documentSource = source as DocumentSource;
        this.fileSource = source as FileSource2;
        this.streamSource = source as StreamSource2;
    }

    public DocumentSource GetDocumentSource()
    {
        DocumentSource documentSource = this.documentSource;
        return documentSource;
    }

    public FileSource2 GetFileSource()
    {
        FileSource2 fileSource = this.fileSource;
        return fileSource;
    }

    public string GetSourceName()
    {
        if (this.documentSource != null)
        {
            string result = this.documentSource.ahmp();
            return result;
        }
        if (this.streamSource != null)
        {
            throw new NotSupportedException();
        }
        // Reached for file sources, because the stream case has already thrown.
        return this.fileSource.uaq();
    }

    public string GetSourceLabel()
    {
        if (this.documentSource != null)
        {
            string ahkh = this.documentSource.ahkh;
            return ahkh;
        }
        if (this.streamSource != null)
        {
            // The label is available for all three kinds of source.
            string buje = this.streamSource.buje;
            return buje;
        }
        return this.fileSource.tzs;
    }

    public SourceDescriptor2 GetSourceDescriptor()
    {
        if (this.documentSource != null)
        {
            SourceDescriptor2 ahlk = this.documentSource.ahlk;
            return ahlk;
        }
        if (this.streamSource != null)
        {
            throw new NotSupportedException();
        }
        return this.fileSource.tzw;
    }

    public int GetSourceId()
    {
        if (this.documentSource != null)
        {
            int result = this.documentSource.ahmm();
            return result;
        }
        if (this.streamSource != null)
        {
            throw new NotSupportedException();
        }
        // File sources report id 0.
        return 0;
    }

    public AsyncBufferedStream GetSourceProperties()
    {
        if (this.documentSource != null)
        {
            return this.documentSource.ahlh;
        }
        if (this.streamSource != null)
        {
            // Stream sources have no properties stream, and SetSourceProperties likewise ignores
            // them.
            return null;
        }
        return this.fileSource.uan;
    }

    public void SetSourceProperties(AsyncBufferedStream properties)
    {
        if (this.documentSource != null)
        {
            this.documentSource.ahlh = properties;
        }
        else if (this.fileSource != null)
        {
            this.fileSource.uan = properties;
        }
    }

    public long GetSourceSize()
    {
        if (this.documentSource != null)
        {
            long result = this.documentSource.ahnn();
            return result;
        }
        // There is no stream check here: anything but a document source is read through
        // fileSource.
        long result2 = this.fileSource.ubv();
        return result2;
    }

    public int GetSourceFlags()
    {
        if (this.documentSource != null)
        {
            int result = this.documentSource.ahno();
            return result;
        }
        int result2 = this.fileSource.ubw();
        return result2;
    }

    public int GetSourceCount()
    {
        if (this.documentSource != null)
        {
            int ahmn = this.documentSource.ahmn();
            return ahmn;
        }
        if (this.streamSource != null)
        {
            // The count is also available for stream sources.
            return this.streamSource.bujo();
        }
        return this.fileSource.uau();
    }

    public EncoderOptions GetSourceMetadata()
    {
        if (this.documentSource != null)
        {
            EncoderOptions ahmo = this.documentSource.ahmo();
            return ahmo;
        }
        EncoderOptions uaw = this.fileSource.uaw();
        return uaw;
    }

    public SourceDescriptor2 GetSourceSettings()
    {
        if (this.documentSource != null)
        {
            SourceDescriptor2 ahmx = this.documentSource.ahmx();
            return ahmx;
        }
        SourceDescriptor2 ubg = this.fileSource.ubg();
        return ubg;
    }

    public Encoding GetSourceEncoding()
    {
        if (this.documentSource != null)
        {
            Encoding result = this.documentSource.ahnc();
            return result;
        }
        if (this.fileSource != null)
        {
            return this.fileSource.ubp();
        }
        // Returns null when the held source is a stream source or none of the three types.
        return null;
    }

    public Encoding GetDefaultEncoding()
    {
        if (this.documentSource != null)
        {
            // The default encoding comes from a static method of the source type, not from the
            // instance.
            return DocumentSource.ahne();
        }
        if (this.fileSource != null)
        {
            return FileSource2.ubt();
        }
        return null;
    }

    public EntryEncodingMode GetSourceHandle()
    {
        if (this.documentSource != null)
        {
            EntryEncodingMode result = this.documentSource.ahnd();
            return result;
        }
        if (this.fileSource != null)
        {
            EntryEncodingMode ubr = this.fileSource.ubr();
            return ubr;
        }
        // Returns default(EntryEncodingMode) when neither a document nor a file source is held.
        return default(EntryEncodingMode);
    }

    public Stream GetSourceStream()
    {
        if (this.documentSource != null)
        {
            Stream result = this.documentSource.ahnw();
            return result;
        }
        // Any other source is read through streamSource.
        Stream bujr = this.streamSource.bujr();
        return bujr;
    }
}
