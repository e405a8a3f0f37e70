/*
 * Opens an archive stream as one of five container types, chosen by the format in the source's
 * load options, and reads its entry count. It records that count on this instance and as the
 * source's page count, then wraps the container in a ListItemAdapter. The Extract overloads funnel
 * into the three-argument form, which rewinds the stream if it is seekable and stores it on the
 * source. Logging brackets the load: LogLoadStart runs before any work, and the finally block
 * reports any exception, the container and the count. ReleaseArchive is the counterpart: it closes
 * a current job and clears the source's document.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ArchiveExtractor : TypeCache<ArchiveExtractor>, IDocumentLoader2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int entryCount;

    public int EntryCount()
    {
        return entryCount;
    }

    public void EntryCount(int value)
    {
        entryCount=value;
    }

    public LoadResult Extract(SignatureOperation source)
    {
        Stream stream=source.GetProcessInput().GetStream();

        return Extract(stream, source);
    }

    public LoadResult Extract(System.IO.Stream fstream, SignatureOperation source)
    {
        return Extract(fstream, source, false);
    }

    public LoadResult Extract(System.IO.Stream fstream, SignatureOperation source, object commonLoadOptions)
    {
        IDocumentWriter arcStream=null;
        DocumentFormat2 archiveType;

        string password;

        int n=0;

        Exception exc=null;

        n=0;
        try
        {
            source.LogLoadStart();

            StreamHelper.RewindIfSeekable(fstream);
            password=source.GetLoadOptions().Password;

            archiveType=source.GetLoadOptions().GetFormat();

            // A format outside these five cases leaves arcStream null. The count then stays 0, no
            // payload is logged, and the returned adapter wraps null.
            switch(archiveType)
            {
                case DocumentFormat2.Zip:
                    arcStream=new ZipArchiveContainer2(fstream, password);
                    break;
                case DocumentFormat2.Tar:
                    arcStream=new TarArchiveFile(fstream, password);
                    break;
                case DocumentFormat2.SevenZip:
                    arcStream=new SevenZipArchiveWriter(fstream, password);
                    break;
                case DocumentFormat2.Gzip:
                    arcStream=new GzipDocument(fstream, password);
                    break;
                case DocumentFormat2.Lz:
                    arcStream=new LzipContainer(fstream, password);
                    break;
            }

            if(arcStream!=null)
                n=arcStream.GetCount();

            EntryCount(n);

            source.SetPageCount(EntryCount());

            source.SetSourceStream(fstream);

            if(arcStream!=null)
            {
                object comparisonInfoItem=arcStream.GetPayload();

                source.LogResult(comparisonInfoItem);
            }
        }
        catch(Exception ex)
        {
            // Captured so the finally block can hand the failure to LogLoadResult as the exception
            // propagates.
            exc=ex;
            throw ex;
        }
        finally
        {
            source.LogLoadResult(exc, arcStream, n);
        }

        return new ListItemAdapter(arcStream);
    }

    public void ReleaseArchive(SignatureOperation source)
    {
        // Only a source that also holds a job has that job closed and cleared. SetDocument(null)
        // runs for every source.
        IJobHolder word=source as IJobHolder;
        if(word!=null)
        {
            if(word.CurrentJob!=null)
            {
                word.CurrentJob.Close();
                word.SetCurrentJob(null);
            }
        }
        source.SetDocument(null);
    }
}
