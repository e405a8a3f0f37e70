using System;
using System.Runtime.InteropServices;
using System.IO ;
using GalnoRas.Editor.HtmlCss.Exceptions ;
namespace GalnoRas.Editor.HtmlCss.Resources.Fonts
{
    /// <summary>
    /// Represent WOFF2 font
    /// </summary>
    [ComVisible( false )]
    public sealed class Woff2Font : FontResourceBase
    {
        /// <summary>
        /// How much header bytes are required to determine whether the given content is of WOFF2 type
        /// </summary>
        public const int RequiredHeaderSize = 16 ;
        /// <summary>
        /// Root file for keeping binary content of WOFF2 font
        /// </summary>
        /// <param name="name">The font's name without extension</param>
        /// <param name="contentInBase64">Font content in Base64-encoded string</param>
        public Woff2Font( string name , string contentInBase64 )
        {
            if ( TextDirectionAlt . IsNullOrWhiteSpace( name ) )
                throw new ArgumentException( "Name cannot be empty" , nameof( name ) ) ;
            if ( TextDirectionAlt . IsNullOrWhiteSpace( contentInBase64 ) )
                throw new ArgumentException( "String with base64-encoded content cannot be null, empty or whitespaces" ) ;
            // The decoded stream is owned by the instance and released by Dispose.
            _binaryContent = new MemoryStream() ;
            DataUriHelper.DecodeFromBase64( contentInBase64 , _binaryContent , true ) ;
            ByteBufferReader reader = new ByteBufferReader( _binaryContent , RequiredHeaderSize ) ;
            // Only the first 16 bytes are needed to decide.
            if ( ! areCorrectBytes( reader . ReadBytes( RequiredHeaderSize ) ) )
            {
                // Disposed because the constructor throws, so no instance will ever own it.
                _binaryContent.Dispose() ;
                throw new InvalidFontFormatException( "Base64-encoded string is not a WOFF2 font" ) ;
            }
            // Strips the directory and the extension, so "fonts/Icons.woff2" becomes "Icons".
            _name = Path . GetFileNameWithoutExtension( name ) ;
            // Keeps the caller's string as the TextContent cache.
            _base64TextContent = contentInBase64 ;
            // Rewinds after the header read so the content starts at zero.
            _binaryContent . Position = 0 ;
            _streamOrigPosition = 0 ;
            return ;
        }
        /// <summary>
        /// Constructs root file for keeping binary content of WOFF2 font
        /// </summary>
        /// <param name="name">The font's name without extension</param>
        /// <param name="binaryContent">Binary stream with font content</param>
        public Woff2Font( string name , Stream binaryContent )
        {
            if ( TextDirectionAlt . IsNullOrWhiteSpace( name ) )
                throw new ArgumentException( "Name cannot be empty" , nameof(name) ) ;
            StreamValidator . Validate( binaryContent , true ) ;
            // All later reads rewind to this position, not to zero.
            _streamOrigPosition = binaryContent . Position ;
            ByteBufferReader reader = new ByteBufferReader( binaryContent , RequiredHeaderSize ) ;
            byte[] headerBytes = reader . ReadBytes( RequiredHeaderSize ) ;
            // Restored before the check, so the caller's position is unchanged even when the
            // constructor throws.
            binaryContent.Position = _streamOrigPosition ;
            if ( !areCorrectBytes( headerBytes ) )
                throw new InvalidFontFormatException( "Binary content is not a WOFF2 font" ) ;
            _name = Path.GetFileNameWithoutExtension( name ) ;
            // Kept, not copied. Dispose will dispose the caller's stream.
            _binaryContent = binaryContent ;
            return ;
        }
        /// <summary>
        /// Checks whether the given file is of WOFF2 type
        /// </summary>
        /// <returns>True means file is of WOFF2 type</returns>
        /// <param name="binaryContent">Binary stream with file contents</param>
        public static bool IsValid( Stream binaryContent )
        {
            StreamValidator . Validate( binaryContent , true ) ;
            // Saved and restored so the check does not move the caller's stream.
            long originpos = binaryContent.Position ;
            ByteBufferReader reader = new ByteBufferReader( binaryContent , RequiredHeaderSize ) ;
            byte[] headerBytes = reader . ReadBytes( RequiredHeaderSize ) ;
            binaryContent.Position = originpos ;
            return areCorrectBytes( headerBytes ) ;
        }
        /// <summary>
        /// Checks whether the given string is of WOFF2 type
        /// </summary>
        /// <param name="contentInBase64">Base64-encoded string with file contents</param>
        /// <returns>True means file is of WOFF2 type</returns>
        public static bool IsValid( string contentInBase64 )
        {
            // Unlike OtfFont and TtfFont, a whitespace-only string is rejected here before
            // decoding.
            if ( TextDirectionAlt . IsNullOrWhiteSpace( contentInBase64 ) )
                throw new ArgumentException( "String with base64-encoded content cannot be null, empty or whitespaces" ) ;
            // Decodes the whole string, not just the header. Malformed Base64 returns false.
            return areCorrectBytes( TextUtilities.DecodeBase64( contentInBase64 ) ) ;
        }
        private static bool areCorrectBytes( byte[] bytes )
        {
            // Bytes 0 to 3 must equal this fixed signature, and bytes 14 and 15 must both be zero.
            // Bytes 4 to 13 are not checked, and the array must hold at least 16 bytes.
            if ( bytes . Length >= RequiredHeaderSize &&
                 bytes [ 0 ] == 0x77 &&
                 bytes [ 1 ] == 0x4F &&
                 bytes [ 2 ] == 0x46 && 
                 bytes [ 3 ] == 0x32 &&
                 bytes [ 14 ] == 0x00 &&
                 bytes [ 15 ] == 0x00 )
                return true ;
            return false ;
        }
        private static readonly FontType _value = FontType . Woff2 ;
        /// <summary>
        /// Returns type of font instance
        /// </summary>
        public override FontType Type { get { return _value ; } }
    }
}
