/*
 * Wraps one byte as a closed set of ten border-style keywords, from none (0) to outset (9), handed
 * out as static instances because the constructor is private. GetName and ToString turn the byte
 * into its lowercase keyword, Parse does the reverse from text, and FromByte maps a stored byte
 * back to the matching instance, so Parse(s.GetName()) and FromByte(s.GetValue()) both return a
 * value equal to s. Equality, hashing and both operators compare only the byte.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

struct BorderStyle3 : IEquatable<BorderStyle3>
{
    /// <summary>
    /// The only state; default(BorderStyle3) leaves it at 0, so an unset value equals None.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

	private BorderStyle3(byte value)
	{
		this.value = value;
	}

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 None = new BorderStyle3(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Hidden = new BorderStyle3(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Dotted = new BorderStyle3(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Dashed = new BorderStyle3(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Solid = new BorderStyle3(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Double = new BorderStyle3(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Groove = new BorderStyle3(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Ridge = new BorderStyle3(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Inset = new BorderStyle3(8);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderStyle3 Outset = new BorderStyle3(9);

    /// <summary>
    /// Compares bytes rather than instances, so any copy holding 0, including
    /// default(BorderStyle3), counts as none.
    /// </summary>
    public bool IsNone()
    {
        return value == None.value;
    }

    /// <summary>
    /// Maps each byte 0-9 to the same keyword Parse accepts; any other byte falls through the
    /// default branch to the exception below.
    /// </summary>
    public string GetName()
    {
        switch (value)
        {
			default:
                break;

            case 0:
                return "none";

            case 1:
                return "hidden";

            case 2:
                return "dotted";

            case 3:
                return "dashed";

            case 4:
                return "solid";

            case 5:
                return "double";

            case 6:
                return "groove";

            case 7:
                return "ridge";

            case 8:
                return "inset";

            case 9:
                return "outset";
		}

		throw new InvalidOperationException (string.Format ("Unexpected value '{0}' has occurred", value));
    }

    public override string ToString()
    {
        return GetName();
    }

    public byte GetValue()
    {
        return value;
    }

    public bool Equals(BorderStyle3 other)
    {
        return value == other.value;
    }

    /// <summary>
    /// A boxed BorderStyle3 is unboxed and compared by byte; null and every other type give false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj is BorderStyle3)
        {
            return Equals((BorderStyle3)obj);
        }

        return false;
    }

    /// <summary>
    /// Hashes the same byte that equality compares, so equal values hash alike in dictionaries and
    /// sets.
    /// </summary>
    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator == (BorderStyle3 a, BorderStyle3 b)
    {
        return a.value == b.value;
    }

    public static bool operator != (BorderStyle3 a, BorderStyle3 b)
    {
        return a.value != b.value;
    }

    /// <summary>
    /// Matching is case-insensitive because the input is lowered with the invariant culture, so
    /// "Solid" and "SOLID" both yield Solid; the text is not trimmed, so " solid" misses every case
    /// and throws FormatException.
    /// </summary>
    public static BorderStyle3 Parse(string input)
    {
        // Input rejected by TextDirectionAlt.IsNullOrWhiteSpace throws ArgumentException before
        // any keyword matching.
        if (TextDirectionAlt.IsNullOrWhiteSpace(input))
        {
            throw new ArgumentException("Input string cannot be NULL, empty or whitespaces", "input");
        }

        string formatValue = input.ToLowerInvariant();

        switch (formatValue)
        {
            case "none":
                return None;

            case "hidden":
                return Hidden;

            case "dotted":
                return Dotted;

            case "dashed":
                return Dashed;

            case "solid":
                return Solid;

            case "double":
                return Double;

            case "groove":
                return Groove;

            case "ridge":
                return Ridge;

            case "inset":
                return Inset;

            case "outset":
                return Outset;
        }

        throw new FormatException("Cannot recognize an input string as a valid value");
    }

    /// <summary>
    /// Rebuilds a value from a raw byte such as one returned by GetValue; bytes 10 and above throw
    /// InvalidOperationException instead of producing an unnamed style.
    /// </summary>
    public static BorderStyle3 FromByte(byte sp)
    {
        switch (sp)
        {
            case 0:
                 return BorderStyle3.None;

            case 1:
                return BorderStyle3.Hidden;

            case 2:
                return BorderStyle3.Dotted;

            case 3:
                return BorderStyle3.Dashed;

            case 4:
                return BorderStyle3.Solid;

            case 5:
                return BorderStyle3.Double;

            case 6:
                return BorderStyle3.Groove;

            case 7:
                return BorderStyle3.Ridge;

            case 8:
                return BorderStyle3.Inset;

            case 9:
                return BorderStyle3.Outset;
      }

		throw new InvalidOperationException (string.Format ("Unexpected value '{0}' has occurred", sp));
    }
}
