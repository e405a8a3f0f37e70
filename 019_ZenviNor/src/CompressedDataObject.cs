/*
 * Holds a raw payload for a stream segment and lazily interprets it into a handler table. OnLoad
 * reads GetPadding() bytes starting at the position GetLength() returns. GetData and GetPayload
 * both load and return that same array. GetResult runs a HintingInterpreter over the payload once,
 * using a lock and a volatile flag. When IsDone is true, GetBytes writes and pads the stored
 * bytes; otherwise the base class serializes the segment.
 */
using System.IO;

internal sealed class CompressedDataObject : StreamSegment
{
    internal byte[] compressedBytes;

    /// <summary>
    /// Set only after handlerTable has been replaced, so a thread that sees true without locking
    /// also sees the interpreted table; volatile keeps that unlocked check from using a stale
    /// value.
    /// </summary>
    private volatile bool isParsed;

    private object syncRoot = new object();

    /// <summary>
    /// Starts empty so GetResult never hands out null; EnsureParsed replaces it with the
    /// interpreter's table.
    /// </summary>
    private HandlerTable handlerTable = new HandlerTable();

    internal CompressedDataObject(ReportContext context, DocumentSession session)
        : base(context, session)
    {
    }

    internal CompressedDataObject(SceneNode2 node, uint offset, uint length, uint padding)
        : base(node, offset, length, padding)
    {
    }

    internal byte[] GetData()
    {
        Load();
        return compressedBytes;
    }

    internal byte[] GetPayload()
    {
        Load();
        return compressedBytes;
    }

    internal HandlerTable GetResult()
    {
        EnsureParsed();
        return handlerTable;
    }

    internal override void OnSave(BinaryStreamReader3 reader)
    {
        base.OnSave(reader);
    }

    internal override void OnLoad(BinaryStreamReader3 reader)
    {
        base.OnLoad(reader);
        reader.SetPosition(GetLength());
        compressedBytes = reader.ReadBytes((int)GetPadding());
    }

    internal override void GetBytes(out byte[] data, out uint offset, out uint length)
    {
        if (IsDone())
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream, true))
                {
                    // A null payload still produces a padded, empty segment instead of throwing.
                    if (compressedBytes != null)
                    {
                        writer.WriteBytes(compressedBytes);
                    }
                    PadAndFinish(writer, memoryStream, out data, out offset, out length);
                    return;
                }
            }
        }
        base.GetBytes(out data, out offset, out length);
    }

    private void EnsureParsed()
    {
        // Fast path without the lock once parsing has finished.
        if (isParsed)
        {
            return;
        }
        lock (syncRoot)
        {
            // Checked again inside the lock because another thread may have finished parsing while
            // this one waited.
            if (!isParsed)
            {
                byte[] bdata = GetPayload();
                HintingInterpreter interpreter = new HintingInterpreter(bdata, GetReader(), new TransformSettings());
                interpreter.Execute();
                handlerTable = interpreter.GetFunctions();
                isParsed = true;
            }
        }
    }
}
