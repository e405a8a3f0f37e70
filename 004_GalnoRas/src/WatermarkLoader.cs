/*
 * Provides the shared base for loaders that turn a source stream slice into content of type T0. It
 * tracks the current source, a detected file type and a loaded flag. SetSource resets that state
 * for a new slice. Subclasses supply LoadContent2, which LoadContent calls directly, and Clone.
 */
using System;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Options;

internal abstract class WatermarkLoader<T0> : IContentLoader where T0 : Content
{
    private FileType fileType;
    private bool isLoaded;
    private StreamSlice currentSource;

    public abstract IContentLoader Clone();

    protected abstract T0 LoadContent2(LoadOptions loadOptions, WatermarkerSettings settings);

    /// <summary>
    /// Reports true once a subclass has set a file type other than Unknown. This is separate from
    /// the flag that IsLoaded2 returns, which only SetLoaded changes.
    /// </summary>
    public bool IsLoaded
    {
        get { return GetFileType() != FileType.Unknown; }
    }

    public FocusSettings Metadata
    {
        get { return new FocusSettings(GetFileType().GetTypeCode(), IsLoaded2()); }
    }

    public FileType GetFileType()
    {
        return fileType;
    }

    protected void SetFileType(FileType value)
    {
        fileType = value;
    }

    public bool IsLoaded2()
    {
        return isLoaded;
    }

    protected void SetLoaded(bool value)
    {
        isLoaded = value;
    }

    public Type ContentType
    {
        get { return typeof(T0); }
    }

    protected StreamSlice GetCurrentSource()
    {
        return currentSource;
    }

    private void SetCurrentSource(StreamSlice value)
    {
        currentSource = value;
    }

    public virtual Content LoadContent(LoadOptions loadOptions, WatermarkerSettings settings)
    {
        return LoadContent2(loadOptions, settings);
    }

    /// <summary>
    /// Rewinds the new slice and clears both the file type and the loaded flag. After this call,
    /// IsLoaded and IsLoaded2 both report false until a subclass sets them again.
    /// </summary>
    public virtual void SetSource(StreamSlice source)
    {
        SetCurrentSource(source);
        GetCurrentSource().SeekToStart();
        SetFileType(FileType.Unknown);
        SetLoaded(false);
    }
}
