/*
 * Abstract base for search output sessions. It fixes the output format at construction and leaves
 * opening, writing, renaming, flushing, resetting and disposal to subclasses.
 */
using System;
using GalnoRas.Search.Options;

internal abstract class SearchOutputWriter : IOutputSession, IDisposable
{
    private readonly OutputFormat _contentType;

    public SearchOutputWriter(OutputFormat contentType)
    {
        _contentType = contentType;
    }

    public abstract bool IsReady();
    public abstract void SetOutputFormat(string name);
    public abstract void SetReady(string value);
    public abstract void Write(string value);
    public abstract void Open(string value);
    public abstract void Reset();
    public abstract void Dispose();
    public abstract void Flush();
    public abstract void Rename(string value);

    /// <summary>
    /// Returns the format passed to the constructor; no member shown here changes it afterwards.
    /// </summary>
    public OutputFormat OutputFormat()
    {
        return _contentType;
    }
}
