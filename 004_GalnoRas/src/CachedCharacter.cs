using System.Collections.Generic;

/// <summary>
/// Represents a single char
/// </summary>
internal sealed class CachedCharacter : ICharacter
{
    /// <summary>
    /// Gets the char value.
    /// </summary>
    private readonly char _value;

    /// <summary>
    /// Initializes a new instance of the <see cref="CachedCharacter"/> class.
    /// </summary>
    /// <param name="value">The character value.</param>
    private CachedCharacter(char value)
    {
        this._value = value;
    }

    private static readonly IDictionary<char, CachedCharacter> Chars = new Dictionary<char, CachedCharacter>();
    private static readonly object ChSyncRoot = new object();

    /// <summary>
    /// Gets a <see cref="CachedCharacter"/> instance.
    /// </summary>
    /// <param name="value">The character value.</param>
    /// <returns>Char instance.</returns>
    public static CachedCharacter GetInstance(char value)
    {
        // The lock covers both the lookup and the insert, so each char gets exactly one cached
        // instance even when calls run at the same time.
        CachedCharacter theSingleCharInstance;
        lock (ChSyncRoot)
            if (!Chars.TryGetValue(value, out theSingleCharInstance))
            {
                theSingleCharInstance = new CachedCharacter(value);
                Chars[value] = theSingleCharInstance;
            }
        return theSingleCharInstance;
    }

    /// <summary>
    /// Gets value of the char.
    /// </summary>
    /// <returns>Char value.</returns>
    public char GetValue()
    {
        return this.GetCharacter();
    }

    /// <summary>
    /// GetNext maps to upper case and GetPrevious to lower case.
    /// </summary>
    ICharacter ICharacter.GetNext()
    {
        return this.ToUpperCase();
    }

    /// <summary>
    /// Converts the char to upper case.
    /// </summary>
    /// <returns>Char instance.</returns>
    public CachedCharacter ToUpperCase()
    {
        // Builds a new instance outside the cache, so it is not the object GetInstance returns for
        // that char. char.ToUpper follows the current culture.
        return new CachedCharacter(char.ToUpper(this.GetCharacter()));
    }

    ICharacter ICharacter.GetPrevious()
    {
        return this.ToLowerCase();
    }

    /// <summary>
    /// Converts the char to lower case.
    /// </summary>
    /// <returns>Char instance.</returns>
    public CachedCharacter ToLowerCase()
    {
        // As with ToUpperCase, the result bypasses the cache and follows the current culture.
        return new CachedCharacter(char.ToLower(this.GetCharacter()));
    }

    /// <summary>
    /// Gets value of the char.
    /// </summary>
    /// <returns>Char value.</returns>
    public char GetCharacter()
    {
        return this._value;
    }
}
