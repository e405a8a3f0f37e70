/*
 * Runs one export pass and records its progress through a host. Reset2 wraps the data stream in a
 * buffer and installs an EntityTagReader as the output. It then keeps serializing into the buffer
 * until TryRead reports true. Completion, the message and queued records all live on the host, and
 * a failure response or any exception sets the host's completion flag. The paused and completed
 * fields here are only stored and read back.
 */
using System;
using System.IO;

internal sealed class RenderJob : ResourceHostBase
{
    private CodePairSettings options;
    private bool completed;
    private bool paused;
    private CodecBase3 output;

    public RenderJob(FileExportJob job) : base(job)
    {
        // Starts with a fresh CodePairSettings, so GetOptions returns non-null until SetOptions
        // replaces it.
        SetOptions(new CodePairSettings());
    }
    internal CodePairSettings GetOptions()
    {
        return options;
    }
    internal void SetOptions(CodePairSettings value)
    {
        options = value;
    }
    internal bool IsCompleted()
    {
        return completed;
    }
    internal void SetCompleted(bool value)
    {
        completed = value;
    }
    internal bool HasResults()
    {
        // True only when the host exists, has a queue, and that queue holds at least one item.
        if (host == null)
        {
            return false;
        }
        if (host.GetItems() == null)
        {
            return false;
        }
        return host.GetItems().Count > 0;
    }
    /// <summary>
    /// The message text is kept on the host label. With no host, reads return null and writes are
    /// dropped.
    /// </summary>
    internal string GetMessage()
    {
        if (host == null)
        {
            return null;
        }
        return host.GetLabel();
    }
    internal void SetMessage(string message)
    {
        if (host == null)
        {
            return;
        }
        host.SetLabel(message);
    }
    internal bool IsPaused()
    {
        return paused;
    }
    internal void SetPaused(bool value)
    {
        paused = value;
    }
    internal CodecBase3 GetOutputStream()
    {
        return output;
    }
    internal void SetOutputStream(CodecBase3 value)
    {
        output = value;
    }
    public override void Reset2()
    {
        BufferedStream bufferedStream;
        try
        {
            bufferedStream = new BufferedStream(dataStream);
            SetOutput(new EntityTagReader(this));
            if (GetOutputStream() == null)
            {
                return;
            }
            while (!GetOutputStream().TryRead())
            {
                GetOutputStream().Serialize(bufferedStream);
                // Sleep(0) yields the rest of the time slice between serialize steps while waiting
                // for TryRead.
                System.Threading.Thread.Sleep(0);
            }
            // Only a FailureResponse output decides the completion flag here; any other output
            // leaves the flag as the host had it.
            if (GetOutputStream() is FailureResponse failure)
            {
                host.SetIsCompleted(failure.ShouldComplete());
            }
        }
        catch (System.Exception)
        {
            host.SetIsCompleted(true);
        }
        finally
        {
            // A terminator is queued whenever the host has a queue, even after an error or early
            // return, so a reader draining the queue can detect the end.
            IBinaryRecord terminator = new NullTerminator();
            RegisterListener(terminator);
        }
    }
    internal void RegisterListener(IBinaryRecord record)
    {
        // Records are queued only when both the host and its queue exist; otherwise they are
        // dropped.
        if (host != null && host.GetItems() != null)
        {
            host.GetItems().Enqueue(record);
        }
    }
    internal void SetOutput(CodecBase3 value)
    {
        SetOutputStream(value);
    }
}
