using System;

/// <summary>
/// Class ProgressEventArgs.
/// Implements the <see cref="System.EventArgs" />
/// </summary>
/// <seealso cref="System.EventArgs" />
internal class ProgressEventArgs : EventArgs
{
    /// <summary>
    /// Progress details. Code starts at 0, aborted starts false, and all other fields keep default
    /// values until set.
    /// </summary>
    private int code = 0;
    private bool aborted = false;
    private CipherOptions stage;
    private ObjectKind owner;
    private string message;
    private long bytesTotal;
    private long bytesDone;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
    /// </summary>
    internal ProgressEventArgs()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="owner">The owner.</param>
    internal ProgressEventArgs(string message, ObjectKind owner)
    {
        // Only message and owner are set here. Byte counts, stage and code stay zero or default.
        this.message = message;
        this.owner = owner;
    }

    /// <summary>
    /// Gets the code.
    /// </summary>
    /// <value>The code.</value>
    public int GetCode()
    {
        return this.code;
    }
    /// <summary>
    /// Sets the code.
    /// </summary>
    /// <value>The code.</value>
    public void SetCode(int value)
    {
        this.code = value;
    }

    /// <summary>
    /// Gets the stage.
    /// </summary>
    /// <value>The stage.</value>
    public CipherOptions GetStage()
    {
        return this.stage;
    }
    /// <summary>
    /// Sets the stage.
    /// </summary>
    /// <value>The stage.</value>
    public void SetStage(CipherOptions value)
    {
        this.stage = value;
    }

    /// <summary>
    /// Gets a value indicating whether the operation is aborted.
    /// </summary>
    /// <value><c>true</c> if aborted; otherwise, <c>false</c>.</value>
    public bool IsAborted()
    {
        return this.aborted;
    }
    /// <summary>
    /// Sets the aborted flag; once set, it stays set.
    /// </summary>
    /// <value><c>true</c> to abort.</value>
    public void SetAborted(bool value)
    {
        // Aborting is one-way: once true, passing false does not clear the flag.
        this.aborted = this.aborted ? true : value;
    }

    /// <summary>
    /// Gets the owner.
    /// </summary>
    /// <value>The owner.</value>
    public ObjectKind GetOwner()
    {
        return this.owner;
    }
    /// <summary>
    /// Sets the owner.
    /// </summary>
    /// <value>The owner.</value>
    public void SetOwner(ObjectKind value)
    {
        this.owner = value;
    }

    /// <summary>
    /// Gets the message.
    /// </summary>
    /// <value>The message.</value>
    public string GetMessage()
    {
        return this.message;
    }
    /// <summary>
    /// Sets the message.
    /// </summary>
    /// <value>The message.</value>
    public void SetMessage(string value)
    {
        this.message = value;
    }

    /// <summary>
    /// Gets the total number of bytes.
    /// </summary>
    /// <value>The total number of bytes.</value>
    public long GetBytesTotal()
    {
        return this.bytesTotal;
    }
    /// <summary>
    /// Sets the total number of bytes.
    /// </summary>
    /// <value>The total number of bytes.</value>
    public void SetBytesTotal(long value)
    {
        this.bytesTotal = value;
    }

    /// <summary>
    /// Gets the number of bytes done.
    /// </summary>
    /// <value>The number of bytes done.</value>
    public long GetBytesDone()
    {
        return this.bytesDone;
    }
    /// <summary>
    /// Sets the number of bytes done.
    /// </summary>
    /// <value>The number of bytes done.</value>
    public void SetBytesDone(long value)
    {
        this.bytesDone = value;
    }
}
