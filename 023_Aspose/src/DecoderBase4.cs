using System;

/// <summary>
/// Represents a base decoder for decoding tiff instructions.
/// </summary>
internal abstract class DecoderBase4
{
    /// <summary>
    /// The stream 
    /// </summary>
    protected readonly DataSource context;

    /// <summary>
    /// The error handling mode
    /// </summary>
    private readonly ErrorMode errorMode;
    private readonly int fillColor;

    /// <summary>
    /// The completion flag
    /// </summary>
    private bool complete;

    /// <summary>
    /// The decoding info
    /// </summary>
    private FaxOptions info;

    /// <summary>
    /// The current image file directory
    /// </summary>
    private Ifd directory;

    /// <summary>
    /// The enabled flag
    /// </summary>
    private bool enabled = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="DecoderBase4"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="directory">The image file directory.</param>
    /// <param name="options">The options.</param>
    protected DecoderBase4(DataSource stream, Ifd directory, DecodeOptions3 options)
    {
        this.context = stream;
        this.AssignDirectory(directory);
        if (options != null)
        {
            this.errorMode = options.m_;
            this.fillColor = options.jkt().ToArgb();
        }
    }

    /// <summary>
    /// Gets a value indicating whether decoding is complete.
    /// </summary>
    public bool IsComplete()
    {
        return this.complete;
    }

    /// <summary>
    /// Sets a value indicating whether decoding is complete.
    /// </summary>
    public void SetComplete(bool value)
    {
        this.complete = value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is enabled.
    /// </summary>
    public bool IsEnabled()
    {
        return this.enabled;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is enabled.
    /// </summary>
    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    /// <summary>
    /// Gets the decoding info.
    /// </summary>
    public FaxOptions GetInfo()
    {
        return this.info;
    }

    /// <summary>
    /// Sets the decoding info.
    /// </summary>
    public void SetInfo(FaxOptions value)
    {
        this.info = value;
    }

    /// <summary>
    /// Gets the image file directory.
    /// </summary>
    protected Ifd GetDirectory()
    {
        return this.directory;
    }

    /// <summary>
    /// Stores the image file directory.
    /// </summary>
    private void AssignDirectory(Ifd value)
    {
        this.directory = value;
    }

    /// <summary>
    /// Sets the image file directory to decode.
    /// </summary>
    /// <param name="value">The image file directory</param>
    public virtual void SetDirectory(Ifd value)
    {
        this.AssignDirectory(value);
    }

    /// <summary>
    /// Defines the offset of the decoding operation.
    /// </summary>
    /// <param name="offset">Offset to set</param>
    public void Advance(int offset)
    {
        this.context.c(offset);
    }

    /// <summary>
    /// Handles an error with the configured mode.
    /// </summary>
    /// <param name="errorMessage">The error message.</param>
    protected void RaiseError(string errorMessage)
    {
        this.HandleError(this.errorMode, errorMessage);
    }

    /// <summary>
    /// Handles an error with the specified mode.
    /// </summary>
    /// <param name="mode">The error handling mode.</param>
    /// <param name="errorMessage">The error message.</param>
    /// <exception cref="System.ArgumentException">mode</exception>
    protected void HandleError(ErrorMode mode, string errorMessage)
    {
        switch (mode)
        {
            case ErrorMode.Unknown:
                this.GetDirectory().TtiFd(this.GetDirectory().TtiFd() + 1, this.fillColor);
                return;
            case ErrorMode.None:
                int next = this.context.kmx(this.GetDirectory().TtiFd());
                this.GetDirectory().TtiFd(next, this.fillColor);
                return;
            case ErrorMode.Failed:
                throw new DetailedException(string.Concat(ResourceCache.Lookup(596808297), this.context.d().ToString(), ResourceCache.Lookup(596808268), errorMessage));
            default:
                throw new ArgumentException(ResourceCache.Lookup(596809146));
        }
    }
}
