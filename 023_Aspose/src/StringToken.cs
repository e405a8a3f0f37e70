using System;

/// <summary>
/// Predefined string tokens.
/// </summary>
internal sealed class StringToken
{
    #region Variables

    /// <summary>
    /// Holds the token text.
    /// </summary>
    private readonly string format;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="StringToken"/> class.
    /// </summary>
    /// <param name="format"> The format.</param>
    private StringToken(string format)
    {
        // Empty text is rejected as well as null, and both cases throw ArgumentNullException.
        if (string.IsNullOrEmpty(format))
        {
            throw new ArgumentNullException("format");
        }

        this.format = format;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Each factory call returns a new instance; Equals is not overridden, so two tokens with the
    /// same text are not equal.
    /// </summary>
    public static StringToken CreateFirst()
    {
        return new StringToken("a");
    }

    public static StringToken CreateSecond()
    {
        return new StringToken("B");
    }

    public static StringToken CreateThird()
    {
        return new StringToken("C");
    }

    public static StringToken CreateFourth()
    {
        return new StringToken("G");
    }

    public static StringToken CreateFifth()
    {
        return new StringToken("J");
    }

    public static StringToken CreateSixth()
    {
        return new StringToken("L");
    }

    /// <summary>
    /// Returns the exact text given to the constructor, which is never null or empty.
    /// </summary>
    public override string ToString()
    {
        return this.format;
    }
    #endregion
}
