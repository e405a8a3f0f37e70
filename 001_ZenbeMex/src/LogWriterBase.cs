/*
 * Writes log text to separate output and error streams through UTF-8 writers that flush
 * automatically. Every piece of text passes through one shared line wrapper, limited to the given
 * chunk size. Level messages choose a stream and a prefix by level number and write the prefix
 * joined to the message. Segment writes and Flush act on the output stream only.
 */
using System;
using System.IO;
using System.Text;

internal abstract class LogWriterBase : OutputWriter
{
    //UTF-8 is used to allow users to use international characters in documents and inspect them with this dumper
    //Auto flush flag is on to allow inspecting dump in real time
    private StreamWriter outWriter;
    private readonly StreamWriter errorWriter;
    private readonly LineWrapper lineWrapper;

    /// <summary>
    /// Both writers use UTF-8 and AutoFlush, so each write reaches its stream at once.
    /// </summary>
    protected LogWriterBase(Stream stdOut, Stream errOut, int maxChunkSize)
    {
        this.outWriter = new StreamWriter(stdOut, Encoding.UTF8) { AutoFlush = true };
        this.errorWriter = new StreamWriter(errOut, Encoding.UTF8) { AutoFlush = true };
        this.lineWrapper = new LineWrapper(maxChunkSize);
    }

    /// <summary>
    /// Builds new auto-flushing writers over the base streams of the given writers, keeping each
    /// writer's encoding.
    /// </summary>
    protected LogWriterBase(StreamWriter stdOut, StreamWriter errOut, int maxChunkSize)
    {
        this.outWriter = new StreamWriter(stdOut.BaseStream, stdOut.Encoding) { AutoFlush = true };
        this.errorWriter = new StreamWriter(errOut.BaseStream, errOut.Encoding) { AutoFlush = true };
        this.lineWrapper = new LineWrapper(maxChunkSize);
    }

    #region OutputWriter Members

    public virtual void WriteLevelMessage(int stream, string value)
    {
        string tmp;

        StreamWriter n;

        //Output a stream type before every line of text. 

        switch (stream)
        {
            // Levels 0 and 1 go to the output writer and levels 2 and 3 to the error writer; any
            // other number throws an ArgumentException that names it.
            case 0:
                tmp = StringTable.GetString(1247524292);
                n = outWriter;
                break;
            case 1:
                tmp = StringTable.GetString(1247524278);
                n = outWriter;
                break;
            case 2:
                tmp = StringTable.GetString(1247524263);
                n = errorWriter;
                break;
            case 3:
                tmp = StringTable.GetString(1247524245);
                n = errorWriter;
                break;
            default:
                throw new ArgumentException(StringTable.GetString(1247524229) + stream.ToString() + StringTable.GetString(1247524213));
        }

        // The prefix and the value reach the wrapper as one string, with a start of 0 and the
        // prefix length as the count argument.
        this.lineWrapper.WriteWrapped(n, 0, tmp.Length, tmp + value);
        n.Flush();
    }

    public virtual void WriteSegment(string value, int startIndex, int charCount)
    {
        // Passes the caller's start index and character count straight to the wrapper, always on
        // the output writer.
        this.lineWrapper.WriteWrapped(outWriter, startIndex, charCount, value);
    }

    /// <summary>
    /// Only the output writer is flushed here; the error writer relies on its AutoFlush setting.
    /// </summary>
    public virtual void Flush()
    {
        outWriter.Flush();
    }

    #endregion        
}
