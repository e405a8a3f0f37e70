using System;
using System.Runtime.InteropServices;
using System.IO ;
using GalnoRas.Editor.HtmlCss.Exceptions ;
namespace GalnoRas.Editor.HtmlCss.Resources.Fonts
{
    /// <summary>
    /// Represent OTF font
    /// </summary>
    [ComVisible( false )]
    public sealed class OtfFont : FontResourceBase
    {
        /// <summary>
        /// How much header bytes are required to determine whether the given content is of OTF type
        /// </summary>
        public const int RequiredHeaderSize = 160 ;
        /// <summary>
        /// Root file for keeping binary content of OTF font
        /// </summary>
        /// <param name="name">The font's name without extension</param>
        /// <param name="contentInBase64">Font content in Base64-encoded string</param>
        public OtfFont( string name , string contentInBase64 )
        {
            // The name is checked before any decoding, so a bad name never allocates a stream.
            if ( TextDirectionAlt . IsNullOrWhiteSpace( name ) )
                throw new ArgumentException( "Name cannot be empty" , nameof( name ) ) ;
            if ( TextDirectionAlt . IsNullOrWhiteSpace( contentInBase64 ) )
                throw new ArgumentException( "String with base64-encoded content cannot be null, empty or whitespaces" ) ;
            // This MemoryStream belongs to the instance and is released by Dispose.
            _binaryContent = new MemoryStream() ;
            DataUriHelper.DecodeFromBase64( contentInBase64 , _binaryContent , true ) ;
            // The check looks at bytes past the first 16, up to RequiredHeaderSize.
            ByteBufferReader reader = new ByteBufferReader( _binaryContent , RequiredHeaderSize ) ;
            if ( ! areCorrectBytes( reader . ReadBytes( RequiredHeaderSize ) )  )
            {
                // Disposed here because the constructor throws, so no instance will ever own the
                // stream.
                _binaryContent . Dispose() ;
                throw new InvalidFontFormatException( "Base64-encoded string is not a OTF font" ) ;
            }
            // Strips the directory and the last extension. Example: "fonts/My.Font.otf" becomes
            // "My.Font".
            _name = Path . GetFileNameWithoutExtension( name ) ;
            // Keeps the caller's string so that TextContent returns it without re-encoding.
            _base64TextContent = contentInBase64 ;
            // Rewinds after the header read so the content starts at zero.
            _binaryContent . Position = 0 ;
            _streamOrigPosition = 0 ;
            return ;
        }
        /// <summary>
        /// Constructs root file for keeping binary content of OTF font
        /// </summary>
        /// <param name="name">The font's name without extension</param>
        /// <param name="binaryContent">Binary stream with font content</param>
        public OtfFont( string name , Stream binaryContent )
        {
            if ( TextDirectionAlt . IsNullOrWhiteSpace( name ) )
                throw new ArgumentException( "Name cannot be empty" , nameof(name) ) ;
            StreamValidator . Validate( binaryContent , true ) ;
            // Remembered so that ByteContent, TextContent and Save start where the caller's stream
            // was, not at zero.
            _streamOrigPosition = binaryContent . Position ;
            ByteBufferReader reader = new ByteBufferReader( binaryContent , RequiredHeaderSize ) ;
            byte[] headerBytes = reader . ReadBytes( RequiredHeaderSize ) ;
            // Restored before the check, so the caller's position is unchanged even when the
            // constructor then throws.
            binaryContent.Position = _streamOrigPosition ;
            if ( !areCorrectBytes( headerBytes ) )
                throw new InvalidFontFormatException( "Binary content is not a OTF font" ) ;
            _name = Path.GetFileNameWithoutExtension( name ) ;
            // The stream is kept, not copied, and Dispose will dispose it.
            _binaryContent = binaryContent ;
            return ;
        }
        /// <summary>
        /// Checks whether the given file is of OTF type
        /// </summary>
        /// <returns>True means file is of OTF type</returns>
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
        /// Checks whether the given string is of OTF type
        /// </summary>
        /// <param name="contentInBase64">Base64-encoded string with file contents</param>
        /// <returns>True means file is of OTF type</returns>
        public static bool IsValid( string contentInBase64 )
        {
            if ( string.IsNullOrEmpty( contentInBase64 ) )
                throw new ArgumentException( "String with base64-encoded content cannot be null, empty or whitespaces" ) ;
            // Decodes the whole string, not just the header. Invalid Base64 returns false.
            return areCorrectBytes( TextUtilities.DecodeBase64( contentInBase64 ) ) ;
        }
        private static bool areCorrectBytes( byte[] bytes )
        {
            // Indexes bytes 0 to 15 directly, so the array must hold at least 16 bytes. The first
            // four bytes must equal this fixed signature.
            if ( bytes . Length < 16 )
                return false ;
            if ( ! ( bytes [ 0 ] == 0x4F && bytes [ 1 ] == 0x54 && bytes [ 2 ] == 0x54 && bytes [ 3 ] == 0x4F ) )
                return false ;
            byte b0 = bytes [ 12 ] , b1 = bytes [ 13 ] , b2 = bytes [ 14 ] , b3 = bytes [ 15 ] ;
            // Bytes 12 to 15 must be printable ASCII (0x20 to 0x7E) before they are read as a
            // four-character tag.
            if ( ! ( ValueHelpers . IsInRange( b0 , 0x20 , 0x7E ) && ValueHelpers . IsInRange( b1 , 0x20 , 0x7E ) && 
                     ValueHelpers . IsInRange( b2 , 0x20 , 0x7E ) && ValueHelpers . IsInRange( b3 , 0x20 , 0x7E ) ) )
                return false ;
            string tag = new string( new char[] { ( char ) bytes [ 12 ] , ( char ) bytes [ 13 ] , ( char ) bytes [ 14 ] , ( char ) bytes [ 15 ] } ) ;
            // A "CFF " tag, compared case-insensitively, is enough on its own.
            if ( tag . Equals( "CFF " , StringComparison . OrdinalIgnoreCase ) )
                return true ;
            // Otherwise both four-byte sequences must occur within the header bytes, the first at
            // offset 12 or later and the second after it.
            int cffTablePos = ValueHelpers . IndexOfSubsequence( bytes , new byte [] { 0x4F , 0x53 , 0x2F , 0x32 } , 12 ) ;
            if ( cffTablePos < 0 )
                return false ;
            return ValueHelpers . IndexOfSubsequence( bytes , new byte [] { 0x63 , 0x6D , 0x61 , 0x70 } , cffTablePos + 4 ) > cffTablePos ;
        }
        private static readonly FontType _value = FontType . Otf ;
        /// <summary>
        /// Returns type of font instance
        /// </summary>
        public override FontType Type { get { return _value ; } }
    }
}
