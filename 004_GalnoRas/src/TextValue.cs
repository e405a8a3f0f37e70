/// <summary>
/// Holds a string that grows through Prepend and Append. content may be null until the first
/// non-null call.
/// </summary>
internal abstract class TextValue : CssNodeBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected string content;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextValue" /> class.
    /// </summary>
    /// <param name="s">The s.</param>
    protected TextValue(string s)
    {
        this.content = s;
    }

    /// <summary>
    /// Returns the string that has been built so far.
    /// </summary>
    public string GetText()
    {
        return this.content;
    }

    /// <summary>
    /// Set the underlying string buffer
    /// </summary>
    public void SetText(string value)
    {
        this.content = value;
    }

    /// <summary>
    /// Prepends the specified string to this character sequence.
    /// </summary>
    public TextValue Prepend(string s)
    {            
        // A null argument leaves content unchanged and still returns this, so chained calls keep
        // working.
        if (s == null)
        {
            return this;
        }
        if (this.content == null)
        {
            this.content = s;
        }
        else
        {
            this.content = s + this.content;                
        }
        return this;
    }

    /// <summary>
    /// Appends the specified string to this character sequence.
    /// </summary>
    public TextValue Append(string s)
    {
        if (s == null)
        {
            return this;
        }

        if (this.content == null)
        {
            this.content = s;
        }
        else
        {
            // Each call builds a new string, so many appends copy the whole content each time.
            this.content += s;                
        }
        return this;
    }
}
