using System;
using System.IO;

internal sealed class StreamWrapper : StyleNode2
{
    // 字段声明
    private PdfLexer source;
    private bool keepOpen;

    // 构造方法
    public StreamWrapper(PdfLexer a, bool b = false) : base(false)
    {
        // Rejects null before storing, so GetSource never returns null through this constructor.
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522692197));
        }
        SetSource(a);
        SetKeepOpen(b);
    }

    /// <summary>
    /// Wraps the raw stream in a new PdfLexer. keepOpen defaults to false.
    /// </summary>
    public StreamWrapper(Stream a, bool b = false) : this(new PdfLexer(a), b)
    {
    }

    // 方法 GetSource 返回字段 source
    public PdfLexer GetSource()
    {
        return source;
    }

    // 方法 SetSource 设置字段 source
    private void SetSource(PdfLexer a)
    {
        source = a;
    }

    // 方法 IsKeepOpen 返回字段 keepOpen
    public bool IsKeepOpen()
    {
        return keepOpen;
    }

    // 方法 SetKeepOpen 设置字段 keepOpen
    private void SetKeepOpen(bool a)
    {
        keepOpen = a;
    }
}
