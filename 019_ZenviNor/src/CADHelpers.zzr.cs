/*
 * Defines a registered entity with a fixed number and label, and a content entry that resolves its
 * stream lazily from a store. ContentEntry keeps text, summary and title strings. GetStream treats
 * the summary as a path into the IStreamStore given at construction and caches the stream it gets
 * back. Each Register overload passes the entry to a visitor under each of its interfaces and then
 * calls a virtual hook that subclasses may override.
 */
using System;
using System.IO;

internal sealed class ScaleDescriptor2 : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 46.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453053);
    }
}

internal class ContentEntry : IDocumentContainer, ITextSetting, ITitleHolder, ISummary
{
    private System.IO.Stream stream;

    private IStreamStore store;

    private string text;

    private string summary;

    private string title;

    internal ContentEntry(IStreamStore htmlTreeBuilder)
    {
        SetHeader(htmlTreeBuilder);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual bool GetIsLoaded()
    {
        // Returns true when any of summary, text or title is null or empty, and false only when
        // all three are set.
        return string.IsNullOrEmpty(GetSummary()) || string.IsNullOrEmpty(GetText()) || string.IsNullOrEmpty(GetTitle());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStreamStore GetHeader()
    {
        return store;
    }

    private void SetHeader(IStreamStore value)
    {
        store = value;
    }

    /// <summary>
    /// Resolves the stream only while none is cached. A non-null result is kept for later calls,
    /// while a null lookup leaves the field null so the next call tries again.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public Stream GetStream()
    {
        if (stream == null)
        {
            if (GetHeader() != null)
            {
                string text = GetSummary();
                // Leading slashes and any query part are removed, so "/a\b.png?x=1" is looked up
                // as "a\b.png".
                text = text.TrimStart(new char[]
                {
                    '/'
                });
                int num = text.IndexOf('?');
                if (num != -1)
                {
                    text = text.Substring(0, num);
                }

                stream = GetHeader().GetStream(text);
                // If the first lookup finds nothing, backslashes are turned into forward slashes
                // and the store is asked again, e.g. "a/b.png".
                if (stream == null)
                {
                    text = text.Replace('\\', '/');
                    stream = GetHeader().GetStream(text);
                }
            }
        }

        return stream;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStream(Stream pStream)
    {
        stream = pStream;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetText()
    {
        return text;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void WriteText(string value)
    {
        text = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetSummary()
    {
        return summary;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSummary(string value)
    {
        summary = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetTitle()
    {
        return title;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTitle(string value)
    {
        title = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ContentKind GetBlocks()
    {
        string text = GetText();
        // The text is compared with two resource strings: the first match gives Primary, the
        // second gives Secondary, and anything else, including null text, gives Unknown.
        if (!(text == ResourceStrings2.GetString(-923399404)))
        {
            if (!(text == ResourceStrings2.GetString(-923390696)))
            {
                return ContentKind.Unknown;
            }

            return ContentKind.Secondary;
        }
        else
        {
            return ContentKind.Primary;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual ContentCategory GetTables()
    {
        return ContentCategory.None;
    }

    public void Register(IEntityVisitor3 exportContext)
    {
        if (exportContext == null)
        {
            return;
        }

        // Calls the four visit methods in a fixed order and then OnRegister; a null context does
        // nothing.
        exportContext.Visit27(this);
        exportContext.Visit32(this);
        exportContext.Visit3(this);
        exportContext.Visit11(this);
        OnRegister(exportContext);
    }

    public void Register(IVisitor2 exportContext)
    {
        if (exportContext == null)
        {
            return;
        }

        exportContext.Visit((IDocumentContainer)this);
        // The result of the IDocumentContainer visit is ignored. The other three visits
        // short-circuit, so the first false stops the rest, and CanRegister runs only when all
        // three return true.
        if (!exportContext.Visit((ITextSetting)this) || !exportContext.Visit((ITitleHolder)this) || !exportContext.Visit((ISummary)this))
        {
            return;
        }

        CanRegister(exportContext);
    }

    internal virtual System.IO.Stream Transform(System.IO.Stream pInputStream)
    {
        return pInputStream;
    }

    protected virtual bool CanRegister(IVisitor2 exportContext)
    {
        return true;
    }

    protected virtual void OnRegister(IEntityVisitor3 exportContext)
    {
    }
}
