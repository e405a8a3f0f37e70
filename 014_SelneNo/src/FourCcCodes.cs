/*
 * Converts four-character codes to and from 32-bit integers and holds a fixed list of decoded tag
 * strings. ParseFourCc packs four ASCII characters big-endian, with the first character in the top
 * byte, and FormatFourCc unpacks the same layout. IsValidTag is a linear membership test over the
 * tag list.
 */
using System;
using System.Text;

internal sealed class FourCcCodes
{
    /// <summary>
    /// Each of the forty-seven tags is decoded once, when the type is initialised, and is public
    /// for other code to compare against.
    /// </summary>
    public static readonly string ValidTag01 = StringDecoder.DecodeString( 312652341 );
    public static readonly string ValidTag02 = StringDecoder.DecodeString( 312653256 );
    public static readonly string ValidTag03 = StringDecoder.DecodeString( 312653279 );
    public static readonly string ValidTag04 = StringDecoder.DecodeString( 312653266 );
    public static readonly string ValidTag05 = StringDecoder.DecodeString( 312653289 );
    public static readonly string ValidTag06 = StringDecoder.DecodeString( 312653308 );
    public static readonly string ValidTag07 = StringDecoder.DecodeString( 312669523 );
    public static readonly string ValidTag08 = StringDecoder.DecodeString( 312653299 );
    public static readonly string ValidTag09 = StringDecoder.DecodeString( 312653190 );
    public static readonly string ValidTag10 = StringDecoder.DecodeString( 312653213 );
    public static readonly string ValidTag11 = StringDecoder.DecodeString( 312653200 );
    public static readonly string ValidTag12 = StringDecoder.DecodeString( 312653223 );
    public static readonly string ValidTag13 = StringDecoder.DecodeString( 312653242 );
    public static readonly string ValidTag14 = StringDecoder.DecodeString( 312653233 );
    public static readonly string ValidTag15 = StringDecoder.DecodeString( 312653124 );
    public static readonly string ValidTag16 = StringDecoder.DecodeString( 312653147 );
    public static readonly string ValidTag17 = StringDecoder.DecodeString( 312653166 );
    public static readonly string ValidTag18 = StringDecoder.DecodeString( 312653157 );
    public static readonly string ValidTag19 = StringDecoder.DecodeString( 312653176 );
    public static readonly string ValidTag20 = StringDecoder.DecodeString( 312653071 );
    public static readonly string ValidTag21 = StringDecoder.DecodeString( 312653058 );
    public static readonly string ValidTag22 = StringDecoder.DecodeString( 312653081 );
    public static readonly string ValidTag23 = StringDecoder.DecodeString( 312653100 );
    public static readonly string ValidTag24 = StringDecoder.DecodeString( 312653091 );
    public static readonly string ValidTag25 = StringDecoder.DecodeString( 312653110 );
    public static readonly string ValidTag26 = StringDecoder.DecodeString( 312653005 );
    public static readonly string ValidTag27 = StringDecoder.DecodeString( 312652992 );
    public static readonly string ValidTag28 = StringDecoder.DecodeString( 312653015 );
    public static readonly string ValidTag29 = StringDecoder.DecodeString( 312653034 );
    public static readonly string ValidTag30 = StringDecoder.DecodeString( 312653025 );
    public static readonly string ValidTag31 = StringDecoder.DecodeString( 312653044 );
    public static readonly string ValidTag32 = StringDecoder.DecodeString( 312652939 );
    public static readonly string ValidTag33 = StringDecoder.DecodeString( 312652958 );
    public static readonly string ValidTag34 = StringDecoder.DecodeString( 312652949 );
    public static readonly string ValidTag35 = StringDecoder.DecodeString( 312652968 );
    public static readonly string ValidTag36 = StringDecoder.DecodeString( 312652991 );
    public static readonly string ValidTag37 = StringDecoder.DecodeString( 312652978 );
    public static readonly string ValidTag38 = StringDecoder.DecodeString( 312652873 );
    public static readonly string ValidTag39 = StringDecoder.DecodeString( 312652892 );
    public static readonly string ValidTag40 = StringDecoder.DecodeString( 312652883 );
    public static readonly string ValidTag41 = StringDecoder.DecodeString( 312652902 );
    public static readonly string ValidTag42 = StringDecoder.DecodeString( 312652925 );
    public static readonly string ValidTag43 = StringDecoder.DecodeString( 312652912 );
    public static readonly string ValidTag44 = StringDecoder.DecodeString( 312652807 );
    public static readonly string ValidTag45 = StringDecoder.DecodeString( 312652826 );
    public static readonly string ValidTag46 = StringDecoder.DecodeString( 312652817 );
    public static readonly string ValidTag47 = StringDecoder.DecodeString( 312652836 );

    /// <summary>
    /// Static fields initialise in textual order, so this array must stay below the tag fields; if
    /// it were moved above them, it would hold nulls.
    /// </summary>
    private static readonly string[] validTags =
    {
        ValidTag01, ValidTag02, ValidTag03, ValidTag04, ValidTag05, ValidTag06, ValidTag07, ValidTag08, ValidTag09, ValidTag10,
        ValidTag11, ValidTag12, ValidTag13, ValidTag14, ValidTag15, ValidTag16, ValidTag17, ValidTag18, ValidTag19, ValidTag20,
        ValidTag21, ValidTag22, ValidTag23, ValidTag24, ValidTag25, ValidTag26, ValidTag27, ValidTag28, ValidTag29, ValidTag30,
        ValidTag31, ValidTag32, ValidTag33, ValidTag34, ValidTag35, ValidTag36, ValidTag37, ValidTag38, ValidTag39, ValidTag40,
        ValidTag41, ValidTag42, ValidTag43, ValidTag44, ValidTag45, ValidTag46, ValidTag47
    };

    /// <summary>
    /// The length check counts UTF-16 characters, and Encoding.ASCII turns any non-ASCII character
    /// into '?', so such input still yields a value. A null code throws NullReferenceException.
    /// Example: "ABCD" gives 0x41424344, which is 1094861636.
    /// </summary>
    public static uint ParseFourCc( string code )
    {
        if ( code.Length != 4 )
        {
            // Both arguments are decoded strings: the message first, then the parameter name.
            throw new ArgumentException( StringDecoder.DecodeString( 312652859 ), StringDecoder.DecodeString( 312653789 ) );
        }

        byte[] bytes = Encoding.ASCII.GetBytes( code );
        return ( uint )( bytes[ 0 ] << 24 | bytes[ 1 ] << 16 | bytes[ 2 ] << 8 | bytes[ 3 ] );
    }

    /// <summary>
    /// Inverse of ParseFourCc: 0x41424344 yields "ABCD". Any byte of 128 or more decodes as '?', so
    /// such values do not survive a round trip.
    /// </summary>
    public static string FormatFourCc( uint value )
    {
        byte[] bytes = new byte[ 4 ];
        bytes[ 0 ] = ( byte )( 255u & value >> 24 );
        bytes[ 1 ] = ( byte )( 255u & value >> 16 );
        bytes[ 2 ] = ( byte )( 255u & value >> 8 );
        bytes[ 3 ] = ( byte )( 255u & value );
        string text = Encoding.ASCII.GetString( bytes );
        return text;
    }

    /// <summary>
    /// The == comparison is ordinal and case-sensitive, so "abcd" does not match "ABCD". A null tag
    /// matches no entry and returns false.
    /// </summary>
    private static bool IsValidTag( string tag )
    {
        bool found = false;
        foreach ( string validTag in validTags )
        {
            if ( tag == validTag )
            {
                found = true;
                break;
            }
        }

        if ( !found )
        {
            return false;
        }

        return true;
    }
}
