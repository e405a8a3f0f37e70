/*
 * Writes messages to an output writer and an error writer, both with AutoFlush, with layout done
 * by a LineFormatter built from flags. WriteTagged routes levels 0 and 1 to output and levels 2
 * and 3 to error, each with its own prefix; WriteFormatted always goes to output.
 */
using System;
using System.IO;
using System.Text;

internal abstract class TwoChannelLogger : IMessageSink
{
    private StreamWriter output;
    private readonly StreamWriter error;
    private readonly LineFormatter formatter;

    /// <summary>
    /// Initializes a new instance of the <see cref="TwoChannelLogger"/> class.
    /// </summary>
    protected TwoChannelLogger(Stream pipeToWriteOut, Stream pipeToWriteErr, int flags)
    {
        StreamWriter pipeWriteSdtOut = new StreamWriter(pipeToWriteOut, Encoding.UTF8) { AutoFlush = true };
        var pipeWriteSdtOut1 = pipeWriteSdtOut;

        output = pipeWriteSdtOut1;

        StreamWriter pipeWriteSdtErr = new StreamWriter(pipeToWriteErr, Encoding.UTF8) { AutoFlush = true };
        var pipeWriteSdtErr1 = pipeWriteSdtErr;

        error = pipeWriteSdtErr1;
        formatter = new LineFormatter(flags);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TwoChannelLogger"/> class.
    /// </summary>
    protected TwoChannelLogger(StreamWriter outputSwd, StreamWriter errorSwd, int flags)
    {
        // New writers are made over the given writers' base streams with their encodings; the
        // passed StreamWriters themselves are never written to, so text left in their buffers is
        // not flushed here.
        StreamWriter pipeWriteSdtOut = new StreamWriter(outputSwd.BaseStream, outputSwd.Encoding) { AutoFlush = true };
        var pipeWriteSdtOut1 = pipeWriteSdtOut;

        output = pipeWriteSdtOut1;

        StreamWriter pipeWriteSdtErr = new StreamWriter(errorSwd.BaseStream, errorSwd.Encoding) { AutoFlush = true };
        var pipeWriteSdtErr1 = pipeWriteSdtErr;

        error = pipeWriteSdtErr1;
        formatter = new LineFormatter(flags);
    }

    public virtual void WriteTagged(int mess, string fmt)
    {
        string idNr;
        StreamWriter swdToWrite;
        switch (mess)
        {
            case 0:
                idNr = StringTable2.Lookup(-2076533553);
                swdToWrite = output;
                break;
            case 1:
                idNr = StringTable2.Lookup(-2076533511);
                swdToWrite = output;
                break;
            case 2:
                idNr = StringTable2.Lookup(-2076533526);
                swdToWrite = error;
                break;
            case 3:
                idNr = StringTable2.Lookup(-2076532968);
                swdToWrite = error;
                break;
            default:
                // Any level outside 0 to 3 throws ArgumentException naming the value.
                throw new ArgumentException(StringTable2.Lookup(-2076532984) + mess.ToString() + StringTable2.Lookup(-2076532936));
        }

        // Indent 0 and the prefix length are passed along with prefix plus text; a 6-character
        // prefix passes 6.
        formatter.Write(swdToWrite, 0, idNr.Length, idNr + fmt);
        swdToWrite.Flush();
    }

    public virtual void WriteFormatted(string message, int indent, int num)
    {
        formatter.Write(output, indent, num, message);
    }

    /// <summary>
    /// Only output is flushed; error relies on AutoFlush and the flush in WriteTagged.
    /// </summary>
    public virtual void Flush()
    {
        output.Flush();
    }
}
