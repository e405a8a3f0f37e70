/*
 * Static helpers that validate arguments: a null test, equality across an array, checks for e-mail
 * and URL text, a reason string for empty text, and a scaled conversion that rejects non-finite or
 * non-positive input.
 */
using System;
using System.Net.Mail;

internal static class Validation
{
    internal static bool IsNull( object value )
    {
        return value == null;
    }

    /// <summary>
    /// Needs at least two values: an array that IsEmptySequence reports as empty throws, and so
    /// does a single value. Only neighbours are compared, so the result means all values are equal
    /// only when T's Equals is transitive.
    /// </summary>
    internal static bool AllEqual<T>( T[] values ) where T : IEquatable<T>
    {
        if (EnumerableExtensions.IsEmptySequence( values ))
            throw new ArgumentException( StringTable.Lookup( 678642196 ), StringTable.Lookup( 678642245 ) );
        if (values.Length == 1)
            throw new ArgumentException( StringTable.Lookup( 678642258 ), StringTable.Lookup( 678642075 ) );
        if (values.Length == 2)
            return values[0].Equals( values[1] );

        for (int i = 0; i < values.Length - 1; i++)
        {
            if (!values[i].Equals( values[i + 1] ))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Valid only when MailAddress parses the trimmed text and its Address equals that text,
    /// ignoring case. Text with a display name or angle brackets therefore fails, because Address
    /// holds only the bare address.
    /// </summary>
    internal static bool IsValidEmail( string text )
    {
        if (TextFlow.IsNullOrBlank( text ))
            return false;
        string trimmed = text.Trim();
        try
        {
            MailAddress address = new MailAddress( trimmed );
            return address.Address.Equals( trimmed, StringComparison.OrdinalIgnoreCase );
        }
        catch (FormatException)
        {
            return false;
        }
    }

    internal static bool IsValidUrl( string text )
    {
        if (TextFlow.IsNullOrBlank( text ))
            return false;
        string trimmed = text.Trim();
        // The text must contain at least one of two table strings, ignoring case, before it is
        // parsed as an absolute Uri.
        if (trimmed.IndexOf( StringTable.Lookup( 678642064 ), 0, StringComparison.OrdinalIgnoreCase ) == -1
            && trimmed.IndexOf( StringTable.Lookup( 678642146 ), 0, StringComparison.OrdinalIgnoreCase ) == -1)
            return false;
        Uri uri;
        return Uri.TryCreate( trimmed, UriKind.Absolute, out uri );
    }

    /// <summary>
    /// Returns a different table string for null, for the empty string, and for other text that
    /// TextFlow.IsNullOrBlank reports as blank; null means none of these applies.
    /// </summary>
    internal static string GetEmptyReason( string text )
    {
        if (text == null)
            return StringTable.Lookup( 678503303 );
        if (text == string.Empty)
            return StringTable.Lookup( 678511134 );
        if (TextFlow.IsNullOrBlank( text ))
            return StringTable.Lookup( 678642163 );
        return null;
    }

    /// <summary>
    /// Both inputs must be finite and above zero. For example, value 144 at scale 1.5 gives 144 *
    /// 1.5 / 72 = 3.
    /// </summary>
    internal static double ToInches( double value, double scale )
    {
        if (double.IsNaN( value ) || double.IsInfinity( value ) || value <= 0d)
            throw new ArgumentOutOfRangeException( StringTable.Lookup( 678642113 ), value, StringTable.Lookup( 678642142 ) );
        if (double.IsNaN( scale ) || double.IsInfinity( scale ) || scale <= 0d)
            throw new ArgumentOutOfRangeException( StringTable.Lookup( 678641976 ), scale, StringTable.Lookup( 678641973 ) );
        return value * scale / 72d;
    }
}
