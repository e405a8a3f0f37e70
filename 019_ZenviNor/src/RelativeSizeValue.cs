#region Usings
using System.Runtime.CompilerServices;

#endregion Usings

/// <summary>
/// Holds a relative or absolute size value read from and written back to a formatting code.
/// </summary>
internal sealed class RelativeSizeValue : NamedRecordBase2
{
    #region Fields
    private float size;
    private bool isRelative;
    #endregion Fields

    #region NamedRecordBase2-related properties
    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802634);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the numeric value.
    /// </summary>
    public float GetNumericValue()
    {
        return this.size;
    }

    /// <summary>
    /// Sets the numeric value.
    /// </summary>
    public void SetNumericValue(float value)
    {
        this.size = value;
    }

    /// <summary>
    /// Gets a value indicating whether the value is relative.
    /// </summary>
    public bool IsRelative()
    {
        return this.isRelative;
    }

    /// <summary>
    /// Sets a value indicating whether the value is relative.
    /// </summary>
    public void SetRelative(bool value)
    {
        this.isRelative = value;
    }

    #endregion Properties

    #region Public methods

    /// <summary>
    /// Parses the value from the string.
    /// </summary>
    /// <param name="pString">The string.</param>
    /// <returns></returns>
    public override int IndexOf(string pString)
    {
        // Drops the first two characters and the last one, keeping the number between them.
        string str = pString.Substring(2, pString.Length - 1 - 2);
        // A '+' marks an absolute value; without it, a non-negative number is treated as relative.
        if (str.IndexOf('+') > -1)
            this.size = float.Parse(str.Substring(1), NumericFormatBase.DefaultFormat);
        else
        {
            this.size = float.Parse(str, NumericFormatBase.DefaultFormat);
            if (this.size >= 0)
                this.isRelative = true;
        }

        return 0;
    }

    /// <summary>
    /// Writes the value.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public override void Accept(IDocumentState writer)
    {
        // Writes only values within the 16-bit range, and skips an absolute zero.
        if (this.size >= -32767f && this.size <= 32767f && (this.size != 0 || this.isRelative))
            writer.SetScaleY(LayoutMath.DivideByTen(this.size), this.isRelative);
    }

    /// <summary>
    /// Returns a string that represents this instance.
    /// </summary>
    /// <returns>A string that represents this instance.</returns>
    public override string ToString()
    {
        string strDown = FormatSingle(this.size, NumericFormatBase.TwoDigitFormat);
        // Positive absolute values get a prefix so that parsing them back keeps them absolute.
        if (!this.isRelative && this.size > 0)
            strDown = ResourceStrings2.GetString(-923431416) + strDown;

        return string.Concat(NumericFormatBase.TextSeparator, ResourceStrings2.GetString(-922802628).Replace(ResourceStrings2.GetString(-923331296), strDown));
    }
    #endregion
}
