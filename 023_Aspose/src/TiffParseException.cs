using System;

/// <summary>
/// Represents error that occurs during working with tiff codecs.
/// </summary>
[Marker]
internal sealed class TiffParseException : DocumentStateException
{
    private int row;
    private int column;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffParseException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public TiffParseException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffParseException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="inner">The inner.</param>
    public TiffParseException(string message, Exception inner)
        : base(message, inner)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffParseException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="inner">The inner.</param>
    /// <param name="dx">The dx.</param>
    /// <param name="dy">The dy.</param>
    public TiffParseException(string message, Exception inner, int dx, int dy)
        : base(message, inner)
    {
        this.SetRow(dx);
        this.SetColumn(dy);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffParseException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="dx">The dx.</param>
    /// <param name="dy">The dy.</param>
    public TiffParseException(string message, int dx, int dy)
        : base(message)
    {
        this.SetRow(dx);
        this.SetColumn(dy);
    }

    /// <summary>
    /// Gets value that indicates "X" position of data where exception was raised  
    /// </summary>
    public int GetRow()
    {
        return this.row;
    }

    private void SetRow(int value)
    {
        this.row = value;
    }

    /// <summary>
    /// Gets value that indicates "Y" position of data where exception was raised 
    /// </summary>
    public int GetColumn()
    {
        return this.column;
    }

    private void SetColumn(int value)
    {
        this.column = value;
    }
}
