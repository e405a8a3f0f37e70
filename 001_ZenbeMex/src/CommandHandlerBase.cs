/// <summary>
/// Base handler that a host ByteSink2 consults for one command. The Can* and Allow*Style methods
/// are capability flags that subclasses override, and all of them return true except CanCopy and
/// CanPaste. The six ReportUnsupported* methods that take a buffer report through one of two
/// private helpers, and ReportUnsupportedCount reports directly. Each reports at the host's current
/// offset and line and returns false, so a caller can return its result as is. Reset, Finish,
/// GetBufferSize and NormalizeSize are overridable hooks, the last two with sizing defaults.
/// </summary>
internal class CommandHandlerBase
{
    protected ByteSink2 host;
    protected internal ImageOptions settings;
    protected internal string handlerName;

    public CommandHandlerBase(ByteSink2 host, ImageOptions settings, string handlerName)
    {
        this.settings = settings;
        this.host = host;
        this.handlerName = handlerName;
    }

    public virtual bool CanCopy()
    {
        return false;
    }

    public virtual bool CanPaste()
    {
        return false;
    }

    public virtual bool CanCut()
    {
        return true;
    }

    public virtual bool CanFormat()
    {
        return true;
    }

    public virtual bool AllowCopyStyle(short style)
    {
        return true;
    }

    /// <summary>
    /// Copy, Paste and Cut pass the same action texts as Format, Drag and Undo; each pair differs
    /// only in going through ReportNotAllowed rather than ReportNotSupported, and those two look up
    /// different message strings.
    /// </summary>
    public virtual bool ReportUnsupportedCopy(byte[] buffer, int offset, int count, short style)
    {
        return ReportNotAllowed(StringTable2.Lookup(-2076486389));
    }

    public virtual bool ReportUnsupportedPaste(byte[] buffer, int offset, int count, short style)
    {
        return ReportNotAllowed(StringTable2.Lookup(-2076449171));
    }

    public virtual bool ReportUnsupportedCut(byte[] buffer, int offset, int count, short style)
    {
        return ReportNotAllowed(StringTable2.Lookup(-2076314421));
    }

    public virtual bool CanDrag()
    {
        return true;
    }

    public virtual bool AllowPasteStyle(short style)
    {
        return true;
    }

    public virtual bool CanUndo()
    {
        return true;
    }

    public virtual bool ReportUnsupportedFormat(byte[] buffer, int offset, int count, short style)
    {
        return ReportNotSupported(StringTable2.Lookup(-2076486389));
    }

    public virtual bool ReportUnsupportedDrag(byte[] buffer, int offset, int count, short style)
    {
        return ReportNotSupported(StringTable2.Lookup(-2076449171));
    }

    public virtual bool ReportUnsupportedUndo(byte[] buffer, int offset, int count, short style)
    {
        return ReportNotSupported(StringTable2.Lookup(-2076314421));
    }

    public virtual void Reset()
    {
    }

    /// <summary>
    /// Reports without naming a handler or action, and count is not used.
    /// </summary>
    public virtual bool ReportUnsupportedCount(int count)
    {
        ByteSink2.Report(host, host.CurrentOffset, host.CurrentLine, StringTable2.Lookup(-2076486396), new object[0]);
        return false;
    }

    public virtual void Finish()
    {
    }

    /// <summary>
    /// A positive size is returned unchanged. Otherwise 8192 is divided by the host's bytes per
    /// pixel, with 0 treated as 1, so 3 bytes per pixel gives 2730; anything above 8192 would give
    /// 0, which is raised to 1.
    /// </summary>
    public virtual int GetBufferSize(int size)
    {
        if (size < 1)
        {
            int bytesPerPixel = host.GetBytesPerPixel();
            size = 8192 / (bytesPerPixel == 0 ? 1 : bytesPerPixel);
            if (size == 0)
            {
                size = 1;
            }
        }
        return size;
    }

    /// <summary>
    /// A non-positive side becomes 256, which is already a multiple of 16. Any other side not
    /// divisible by 16 goes through ByteSink2.RoundUp with 16, while a side such as 48 is kept.
    /// </summary>
    public virtual void NormalizeSize(ref int width, ref int height)
    {
        if (width < 1)
        {
            width = 256;
        }
        if (height < 1)
        {
            height = 256;
        }
        if ((width & 15) != 0)
        {
            width = ByteSink2.RoundUp(width, 16);
        }
        if ((height & 15) != 0)
        {
            height = ByteSink2.RoundUp(height, 16);
        }
    }

    /// <summary>
    /// Names the handler registered for the host's current command code when FindHandler finds one,
    /// and falls back to the raw code otherwise.
    /// </summary>
    private bool ReportNotSupported(string action)
    {
        CommandHandlerBase handler = host.FindHandler(host.Command.Code);
        if (handler != null)
        {
            ByteSink2.Report(host, host.CurrentOffset, host.CurrentLine, StringTable2.Lookup(-2076486335), new object[] { handler.handlerName, action });
        }
        else
        {
            ByteSink2.Report(host, host.CurrentOffset, host.CurrentLine, StringTable2.Lookup(-2076486241), new object[] { host.Command.Code, action });
        }
        return false;
    }

    private bool ReportNotAllowed(string action)
    {
        CommandHandlerBase handler = host.FindHandler(host.Command.Code);
        if (handler != null)
        {
            ByteSink2.Report(host, host.CurrentOffset, host.CurrentLine, StringTable2.Lookup(-2076486182), new object[] { handler.handlerName, action });
        }
        else
        {
            ByteSink2.Report(host, host.CurrentOffset, host.CurrentLine, StringTable2.Lookup(-2076486160), new object[] { host.Command.Code, action });
        }
        return false;
    }
}
