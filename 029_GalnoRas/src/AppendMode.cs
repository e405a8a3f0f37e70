/*
 * Wraps a one-byte mode code in an immutable value type with four predefined instances (0 to 3), a
 * text form taken from the string table and a case-insensitive parser over the same entries.
 * Equality, hashing and both operators compare only the stored byte, so two instances with the
 * same code are interchangeable. A default-initialised AppendMode also holds 0 and therefore
 * equals Overwrite and reports IsDefault.
 */
using System;

internal struct AppendMode : ICssValue, IEquatable<AppendMode>
{
	public static readonly AppendMode Overwrite = new AppendMode(0);

	public static readonly AppendMode Append = new AppendMode(1);

	public static readonly AppendMode Create = new AppendMode(2);

	public static readonly AppendMode Truncate = new AppendMode(3);

	/// <summary>
	/// The only state; it is set once in the private constructor, so only the codes passed by the
	/// static fields (0 to 3) arise, apart from the default value 0.
	/// </summary>
	private readonly byte value;

	private AppendMode(byte modeValue)
	{
		value = modeValue;
	}

    /// <summary>
    /// Returns CssProperty.Right for every mode, whatever the stored code is.
    /// </summary>
    public CssProperty Property
    {
        get
        {
            return CssProperty.Right;
        }
    }

    /// <summary>
    /// True only for code 0, which is Overwrite and also the value of default(AppendMode).
    /// </summary>
    public bool IsDefault
    {
        get
        {
            return value == 0;
        }
    }

    /// <summary>
    /// Each code maps to its own string table entry, and TryParseMode checks against these same
    /// four entries, so the text of any predefined mode parses back to that mode.
    /// </summary>
    public string Text
    {
        get
        {
            switch (value)
            {
            case 0:
                return StringTable.Lookup(678559916);
            case 1:
                return StringTable.Lookup(678559930);
            case 2:
                return StringTable.Lookup(678559880);
            case 3:
                return StringTable.Lookup(678559899);
            default:
                // Reached only for a code outside 0 to 3; the code itself is placed into the
                // formatted message.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value));
            }
        }
    }

	public bool Equals(AppendMode other)
	{
		return value == other.value;
	}

	/// <summary>
	/// A null or non-AppendMode object gives false; a boxed AppendMode is unboxed and compared by
	/// its code.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (Validation.IsNull(obj))
		{
			return false;
		}
		return obj is AppendMode && Equals((AppendMode)obj);
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static bool operator ==(AppendMode left, AppendMode right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(AppendMode left, AppendMode right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// The match ignores case, so a differently cased Text value still finds its mode, and the
	/// first matching entry wins.
	/// </summary>
	public static bool TryParseMode(string text, out AppendMode mode)
	{
		if (string.Equals(text, StringTable.Lookup(678559916), StringComparison.OrdinalIgnoreCase))
		{
			mode = Overwrite;
			return true;
		}
		if (string.Equals(text, StringTable.Lookup(678559930), StringComparison.OrdinalIgnoreCase))
		{
			mode = Append;
			return true;
		}
		if (string.Equals(text, StringTable.Lookup(678559880), StringComparison.OrdinalIgnoreCase))
		{
			mode = Create;
			return true;
		}
		if (string.Equals(text, StringTable.Lookup(678559899), StringComparison.OrdinalIgnoreCase))
		{
			mode = Truncate;
			return true;
		}
		// Null or unmatched text yields false, but mode is still set, to Overwrite, so callers
		// must check the result rather than the out value.
		mode = Overwrite;
		return false;
	}
}
