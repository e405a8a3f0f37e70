using System;
using System.Runtime.InteropServices;
using System.IO ;
using GalnoRas.Editor.HtmlCss.Exceptions ;
namespace GalnoRas.Editor.HtmlCss.Resources.Fonts
{
    /// <summary>
    /// Represent TTF font
    /// </summary>
    [ComVisible( false )]
    public sealed class TtfFont : FontResourceBase
    {
        /// <summary>
        /// How much header bytes are required to determine whether the given content is of TTF type
        /// </summary>
        public const int RequiredHeaderSize = 160 ;
        /// <summary>
        /// Root file for keeping binary content of TTF font
        /// </summary>
        /// <param name="name">The font's name without extension</param>
        /// <param name="contentInBase64">Font content in Base64-encoded string</param>
        public TtfFont( string name , string contentInBase64 )
        {
            if ( TextDirectionAlt . IsNullOrWhiteSpace( name ) )
                throw new ArgumentException( "Name cannot be empty" , nameof( name ) ) ;
            if ( TextDirectionAlt . IsNullOrWhiteSpace( contentInBase64 ) )
                throw new ArgumentException( "String with base64-encoded content cannot be null, empty or whitespaces" ) ;
            _binaryContent = new MemoryStream() ;
            // The decoded stream is owned by the instance from here on.
            DataUriHelper.DecodeFromBase64( contentInBase64 , _binaryContent , true ) ;
            ByteBufferReader reader = new ByteBufferReader( _binaryContent , RequiredHeaderSize ) ;
            // Needs up to RequiredHeaderSize bytes, because the sequence search below scans past
            // the first 16.
            if ( ! areCorrectBytes( reader . ReadBytes( RequiredHeaderSize ) ) )
            {
                // Disposed because the constructor throws, so nothing else will ever release it.
                _binaryContent . Dispose() ;
                throw new InvalidFontFormatException( "Base64-encoded string is not a TTF font" ) ;
            }
            // Strips directory and extension. Example: "fonts/Arial.ttf" becomes "Arial".
            _name = Path . GetFileNameWithoutExtension( name ) ;
            // Reused as the TextContent cache, so no re-encoding happens later.
            _base64TextContent = contentInBase64 ;
            // Rewinds after the header read so the content starts at zero.
            _binaryContent . Position = 0 ;
            _streamOrigPosition = 0 ;
            return ;
        }
        /// <summary>
        /// Constructs root file for keeping binary content of TTF font
        /// </summary>
        /// <param name="name">The font's name without extension</param>
        /// <param name="binaryContent">Binary stream with font content</param>
        public TtfFont( string name , Stream binaryContent )
        {
            if ( TextDirectionAlt . IsNullOrWhiteSpace( name ) )
                throw new ArgumentException( "Name cannot be empty" , nameof(name) ) ;
            StreamValidator . Validate( binaryContent , true ) ;
            // Every later read rewinds to this position, so content before it is never served or
            // saved.
            _streamOrigPosition = binaryContent . Position ;
            ByteBufferReader reader = new ByteBufferReader( binaryContent , RequiredHeaderSize ) ;
            byte[] headerBytes = reader . ReadBytes( RequiredHeaderSize ) ;
            // Restored before the check, so a failing check leaves the caller's position
            // unchanged.
            binaryContent.Position = _streamOrigPosition ;
            if ( !areCorrectBytes( headerBytes ) )
                throw new InvalidFontFormatException( "Binary content is not a TTF font" ) ;
            _name = Path.GetFileNameWithoutExtension( name ) ;
            // Kept, not copied. Dispose will dispose the caller's stream.
            _binaryContent = binaryContent ;
            return ;
        }
        /// <summary>
        /// Checks whether the given file is of TTF type
        /// </summary>
        /// <returns>True means file is of TTF type</returns>
        /// <param name="binaryContent">Binary stream with file contents</param>
        public static bool IsValid( Stream binaryContent )
        {
            StreamValidator . Validate( binaryContent , true ) ;
            long originpos = binaryContent.Position ;
            ByteBufferReader reader = new ByteBufferReader( binaryContent , RequiredHeaderSize ) ;
            byte[] headerBytes = reader . ReadBytes( RequiredHeaderSize ) ;
            binaryContent.Position = originpos ;
            return areCorrectBytes( headerBytes ) ;
        }
        /// <summary>
        /// Checks whether the given string is of TTF type
        /// </summary>
        /// <param name="contentInBase64">Base64-encoded string with file contents</param>
        /// <returns>True means file is of TTF type</returns>
        public static bool IsValid( string contentInBase64 )
        {
            if ( string.IsNullOrEmpty( contentInBase64 ) )
                throw new ArgumentException( "String with base64-encoded content cannot be null, empty or whitespaces" ) ;
            // Decodes the whole string. Malformed Base64 returns false.
            return areCorrectBytes( TextUtilities.DecodeBase64( contentInBase64 ) ) ;
        }
        private static bool areCorrectBytes( byte[] bytes )
        {
            // Accepts two four-byte signatures. The second is the one OtfFont requires, so content
            // with it can pass both checks.
            if ( bytes . Length < 16 )
                return false ;
            bool is10TTF = bytes[0] == 0x00 && bytes[1] == 0x01 &&
                           bytes[2] == 0x00 && bytes[3] == 0x00 ;
            bool is10OTF = bytes[0] == 0x4F && bytes[1] == 0x54 &&
                           bytes[2] == 0x54 && bytes[3] == 0x4F ;
            if ( ! ( is10TTF || is10OTF ) )
                return false ;
            // Needs at least 16 bytes, because bytes 12 to 15 are read by index.
            byte b0 = bytes [ 12 ] , b1 = bytes [ 13 ] , b2 = bytes [ 14 ] , b3 = bytes [ 15 ] ;
            // Each tag byte must be printable ASCII (0x20 to 0x7E), or the content is rejected
            // before any tag comparison.
            if ( ! ( ValueHelpers . IsInRange( b0 , 0x20 , 0x7E ) && ValueHelpers . IsInRange( b1 , 0x20 , 0x7E ) && 
                     ValueHelpers . IsInRange( b2 , 0x20 , 0x7E ) && ValueHelpers . IsInRange( b3 , 0x20 , 0x7E ) ) )
                return false ;
            string tag = new string( new char[] { ( char ) bytes [ 12 ] , ( char ) bytes [ 13 ] , ( char ) bytes [ 14 ] , ( char ) bytes [ 15 ] } ) ;
            // Any of these five tags, compared case-insensitively, is accepted at once. Other tags
            // fall through to the sequence search.
            if ( tag . Equals( "DSIG" , StringComparison . OrdinalIgnoreCase ) ||
                 tag . Equals( "OS/2" , StringComparison . OrdinalIgnoreCase ) ||
                 tag . Equals( "GDEF" , StringComparison . OrdinalIgnoreCase ) || 
                 tag . Equals( "FFTM" , StringComparison . OrdinalIgnoreCase ) ||
                 tag . Equals( "GPOS" , StringComparison . OrdinalIgnoreCase ) )
                return true ;
            // Both four-byte sequences must lie within the header bytes read, the first at offset
            // 12 or later and the second after it. A shorter stream gives fewer bytes to search.
            int cffTablePos = ValueHelpers . IndexOfSubsequence( bytes , new byte [] { 0x4F , 0x53 , 0x2F , 0x32 } , 12 ) ;
            if ( cffTablePos < 0 )
                return false ;
            return ValueHelpers . IndexOfSubsequence( bytes , new byte [] { 0x63 , 0x6D , 0x61 , 0x70 } , cffTablePos + 4 ) > cffTablePos ;
        }
        private static readonly FontType _value = FontType . Ttf ;
        /// <summary>
        /// Returns type of font instance
        /// </summary>
        public override FontType Type { get { return _value ; } }
    }
}
