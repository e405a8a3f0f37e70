using System.Text;

/// <summary>
/// Class store value of clip bounds
/// </summary>
internal sealed class ClipBounds : NumericFormatBase
{
    private float rotation;
    /// <summary>
    /// Each bound starts at the same sentinel value until it is parsed or set.
    /// </summary>
    private float left = -1073741824f;
    private float bottom = -1073741824f;
    private float right = -1073741824f;
    private float top = -1073741824f;

    /// <summary>
    /// Gets Key code
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801627);
    }

    /// <summary>
    /// Gets Left
    /// </summary>    
    public float GetLeft()
    {
        return this.left;
    }

    /// <summary>
    /// Sets Left
    /// </summary>    
    public void SetLeft(float value)
    {
        this.left = value;
    }

    /// <summary>
    /// Gets Bottom
    /// </summary>    
    public float GetBottom()
    {
        return this.bottom;
    }

    /// <summary>
    /// Sets Bottom
    /// </summary>    
    public void SetBottom(float value)
    {
        this.bottom = value;
    }

    /// <summary>
    /// Gets Right
    /// </summary>    
    public float GetRight()
    {
        return this.right;
    }

    /// <summary>
    /// Sets Right
    /// </summary>    
    public void SetRight(float value)
    {
        this.right = value;
    }

    /// <summary>
    /// Gets Top
    /// </summary>    
    public float GetTop()
    {
        return this.top;
    }

    /// <summary>
    /// Sets Top
    /// </summary>    
    public void SetTop(float value)
    {
        this.top = value;
    }

    /// <summary>
    /// Gets Rotation
    /// </summary>    
    public float GetRotation()
    {
        return this.rotation;
    }

    /// <summary>
    /// Sets Rotation
    /// </summary>    
    public void SetRotation(float value)
    {
        this.rotation = value;
    }

    /// <summary>
    /// Reads Data
    /// </summary>  
    public override int IndexOf(string data)
    {
        // Text of two characters or fewer leaves every field unchanged; the first two characters
        // are skipped as the key code.
        if (data.Length > 2)
        {
            var dataRead = new StringTokenizer(data.Substring(2), ResourceStrings2.GetString(-922801540));
            // The four bounds must come in the order left, bottom, right, top; a missing or
            // malformed token makes float.Parse throw.
            left = float.Parse(dataRead.NextToken(), DefaultFormat);
            bottom = float.Parse(dataRead.NextToken(), DefaultFormat);
            right = float.Parse(dataRead.NextToken(), DefaultFormat);
            top = float.Parse(dataRead.NextToken(), DefaultFormat);
            // Rotation is optional, so text with four values leaves the earlier rotation in place.
            if (dataRead.HasMoreTokens())
            {
                rotation = float.Parse(dataRead.NextToken(), DefaultFormat);
            }
        }
        // The return value is always 0, whatever was parsed.
        return 0;
    }

    /// <summary>
    /// Passes the bounds to the graphics context.
    /// </summary>
    /// <param name="state">The document state.</param>
    public override void Accept(IDocumentState state)
    {
        // The final true is passed on unchanged with the bounds and rotation.
        state.GetBody().OnCropStart(left, bottom, right, top, rotation, true);
    }

    /// <summary>
    /// String representation of a ClipBounds
    /// </summary>
    /// <returns>String representation</returns>
    public override string ToString()
    {
        // The output starts with the same key code that GetName returns, so text written here can
        // be read back by IndexOf.
        var sb = new StringBuilder(ResourceStrings2.GetString(-922801627));
        sb.Append(FormatSingle(left, null));
        sb.Append(',');
        sb.Append(FormatSingle(bottom, null));
        sb.Append(',');
        sb.Append(FormatSingle(right, null));
        sb.Append(',');
        sb.Append(FormatSingle(top, null));

        // Rotation is written only when it is above -1, so the default 0 is still written, while
        // -1 or lower gives four values and IndexOf then keeps its earlier rotation.
        if (rotation > -1f)
        {
            sb.Append(',');
            sb.Append(FormatSingle(rotation, null));
        }
        // The semicolon ends the entry.
        sb.Append(';');
        return sb.ToString();
    }
}
