/// <summary>
/// Signature record with position, label, length and options
/// </summary>
sealed class SignatureRecord
{
    /// <summary>
    /// Position and length stay 0, and label stays null, until their setters run; nothing ties them
    /// together or limits their range.
    /// </summary>
    private long position;
    private string label;
    private ElementCollection options;
    private long length;

    /// <summary>
    /// Options starts as an empty collection, so GetOptions returns a usable collection until
    /// SetOptions replaces it with any value, null included.
    /// </summary>
    public SignatureRecord()
    {
        this.options = new ElementCollection();
    }

    public long GetPosition()
    {
        return this.position;
    }

    public void SetPosition(long value)
    {
        this.position = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public ElementCollection GetOptions()
    {
        return this.options;
    }

    public void SetOptions(ElementCollection value)
    {
        this.options = value;
    }

    public long GetLength()
    {
        return this.length;
    }

    public void SetLength(long value)
    {
        this.length = value;
    }
}
