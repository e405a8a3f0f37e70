using System;
using System.Diagnostics;
using System.Runtime.InteropServices ;
using System.IO ;
using System.ComponentModel ;
using META = System.Net.Mime.MediaTypeNames ;
namespace GalnoRas.Editor.HtmlCss.Resources.Fonts
{
    /// <summary>
    /// Represents the type of a font resource
    /// </summary>
    [DebuggerDisplay( "{" + nameof( FormalName ) + "}" )]
    [ComVisible( false )]
    public struct FontType : IEquatable<FontType> , IResourceType
    {
        /*=Public=const=================================================*/
        /// <summary>
        /// Gets a default undefined value
        /// </summary>
        public static FontType Undefined { get { return _undefined ; } }
        /// <summary>
        /// Represents WOFF type
        /// </summary>
        public static FontType Woff { get { return _woff ; } }
        /// <summary>
        /// Represents WOFF2 type
        /// </summary>
        public static FontType Woff2 { get { return _woff2 ; } }
        /// <summary>
        /// Represents TTF type
        /// </summary>
        public static FontType Ttf { get { return _ttf ; } }
        /// <summary>
        /// Represents OTF type
        /// </summary>
        public static FontType Otf { get { return _otf ; } }
        /// <summary>
        /// Represents EOT type
        /// </summary>
        public static FontType Eot { get { return _eot ; } }
        /// <summary>
        /// Gets CSS font format name of the current font type instance
        /// </summary>
        public string CssName
        {
            get
            {
                // The byte values are fixed in the static constructor, and every name property
                // must keep the same 0 to 5 mapping. default(FontType) holds 0 and so equals
                // Undefined.
                if ( _value == 0 )
                    return "undefined" ;
                if ( _value == 1 )
                    return "woff" ;
                if ( _value == 2 )
                    return "woff2" ;
                if ( _value == 3 )
                    return "truetype" ;
                // The CSS name for EOT is "embedded-opentype", and FontFormat gives the same.
                if ( _value == 4 )
                    return "embedded-opentype" ;
                if ( _value == 5 )
                    return "opentype" ;
                // Reached only for values outside 0 to 5. The private constructor is called only
                // from the static constructor, with 0 to 5.
                throw new InvalidEnumArgumentException() ;
            }
        }
        /// <summary>
        /// Gets formal, human-readable name of the current font type instance
        /// </summary>
        public string FormalName
        {
            get
            {
                if ( _value == 0 )
                    return "Undefined" ;
                if ( _value == 1 )
                    return "WOFF" ;
                if ( _value == 2 )
                    return "WOFF2" ;
                if ( _value == 3 )
                    return "TTF" ;
                if ( _value == 4 )
                    return "EOT" ;
                if ( _value == 5 )
                    return "OTF" ;
                throw new InvalidEnumArgumentException() ;
            }
        }
        /// <summary>
        /// Gets filename extension (only, without leading "." dot delimiter) of the current font type instance
        /// </summary>
        public string FileExtension
        {
            get
            {
                if ( _value == 0 )
                    return "undefined" ;
                if ( _value == 1 )
                    return "woff" ;
                if ( _value == 2 )
                    return "woff2" ;
                if ( _value == 3 )
                    return "ttf" ;
                if ( _value == 4 )
                    return "eot" ;
                if ( _value == 5 )
                    return "otf" ;
                throw new InvalidEnumArgumentException() ; 
            } 
        }
        /// <summary>
        /// Gets a value of 'format' keyword that can be used within 'src' rule in CSS code of
        /// the current font type instance
        /// </summary>
        public string FontFormat
        {
            get
            {
                if ( _value == 0 )
                    return "undefined" ;
                if ( _value == 1 )
                    return "woff" ;
                if ( _value == 2 )
                    return "woff2" ;
                if ( _value == 3 )
                    return "truetype" ;
                // The same as CssName, so ParseFromCssName reads each value back.
                if ( _value == 4 )
                    return "embedded-opentype" ;
                if ( _value == 5 )
                    return "opentype" ;
                throw new InvalidEnumArgumentException() ;
            }
        }
        /// <summary>
        /// Gets a unique MIME name of the type
        /// </summary>
        public string MimeCode
        {
            get
            {
                if ( _value == 0 )
                    return "undefined" ;
                if ( _value == 1 )
                    return "application/font-woff" ;
                if ( _value == 2 )
                    return "application/font-woff2" ;
                if ( _value == 3 )
                    return "application/font-sfnt" ;
                if ( _value == 4 )
                    return "application/vnd.ms-fontobject" ;
                if ( _value == 5 )
                    return "application/vnd.ms-opentype" ;
                throw new InvalidEnumArgumentException() ;
            }
        }
        /// <summary>
        /// Extracts font type instance using case-insensitive value of 'format()'
        /// keyword that can be used within 'src' rule in CSS code 
        /// </summary>
        /// <param name="name">Case-insensitive string that represents CSS 'format()' argument value</param>
        /// <returns>Extracted font type isntance</returns>
        public static FontType ParseFromCssName( string name )
        {
            if ( name == null )
                throw new ArgumentNullException( nameof( name ) ) ;
            // Lowercases and trims whitespace, strips single and double quotes, then trims again,
            // so spaces inside the quotes go too. Example: " 'TrueType ' " becomes "truetype" and
            // parses as Ttf.
            string cssname = name.ToLowerInvariant().Trim().Trim( '\'' , '"' ).Trim() ;
            if ( cssname.Equals( Woff.CssName ) )
                return Woff ;
            if ( cssname.Equals( Woff2.CssName ) )
                return Woff2 ;
            if ( cssname.Equals( Ttf.CssName ) )
                return Ttf ;
            if ( cssname.Equals( Eot.CssName ) )
                return Eot ;
            if ( cssname.Equals( Otf.CssName ) )
                return Otf ;
            // Unknown names, including "undefined" itself, return Undefined instead of throwing.
            return Undefined ;
        }
        /// <summary>
        /// Extracts font type instance using font's filename extension
        /// </summary>
        /// <param name="filename">Font's case-insensitive filename (filename with extension of font type in question)</param>
        public static FontType ParseFromFilenameWithExtension( string filename )
        {
            if ( filename == null )
                throw new ArgumentNullException( nameof( filename ) ) ;
            // Path.GetExtension returns the extension with its dot, or an empty string when there
            // is none. On .NET Framework it throws ArgumentException for invalid path characters.
            string ext = Path.GetExtension( filename ) ;
            // A bare extension without a dot, such as "TTF", is then taken as the whole input.
            if ( ext == string.Empty )
                ext = filename ;
            // Example: "fonts/Arial.TTF" gives ".TTF", then "ttf", which matches Ttf. Comparisons
            // are exact, so "woff2" never matches Woff.
            ext = ext.TrimStart( '.' ).ToLowerInvariant().Trim() ;
            if ( ext.Equals( Woff.FileExtension ) )
                return Woff ;
            if ( ext.Equals( Woff2.FileExtension ) )
                return Woff2 ;
            if ( ext.Equals( Ttf.FileExtension ) )
                return Ttf ;
            if ( ext.Equals( Eot.FileExtension ) )
                return Eot ;
            if ( ext.Equals( Otf.FileExtension ) )
                return Otf ;
            return Undefined ;
        }
        /// <summary>
        /// Extracts font type instance using font's MIME type associated with it
        /// </summary>
        /// <param name="mimeCode">Case-insensitive string of MIME type of font in question</param>
        public static FontType ParseFromMime( string mimeCode )
        {
            if ( mimeCode == null )
                throw new ArgumentNullException( nameof( mimeCode ) ) ;
            // Only trimmed and lowercased before an exact comparison. A value carrying a parameter
            // after a semicolon does not match and gives Undefined.
            mimeCode = mimeCode.Trim().ToLowerInvariant() ;
            if ( mimeCode.Equals( Woff.MimeCode ) )
                return Woff ;
            if ( mimeCode.Equals( Woff2.MimeCode ) )
                return Woff2 ;
            if ( mimeCode.Equals( Ttf.MimeCode ) )
                return Ttf ;
            if ( mimeCode.Equals( Eot.MimeCode ) )
                return Eot ;
            if ( mimeCode.Equals( Otf.MimeCode ) )
                return Otf ;
            return Undefined ;
        }
        /// <summary>
        /// Returns first font type in the list that has defined value
        /// </summary>
        /// <param name="fonts">List of values of font types</param>
        public static FontType GetFirstDefined( 
                    params FontType[] fonts )
        {
            // A null or empty array throws. An array holding only Undefined returns Undefined.
            if ( SequenceUtilities.IsNullOrEmpty( fonts ) )
                throw new ArgumentException( "Should be at least one value" , nameof( fonts ) ) ;
            // Order matters because the earliest defined entry wins. Example: (Undefined, Ttf,
            // Otf) returns Ttf.
            foreach ( FontType i in fonts )
                if ( i != Undefined )
                    return i ;
            return Undefined ;
        }
        /*----MODs----*/
        public bool Equals( FontType other ) { return this == other ; }
        public override bool Equals( object obj )
        {
            if ( obj == null )
                return false ;
            // Only a boxed FontType can be equal. Any other IResourceType returns false.
            if ( obj is FontType )
                 return this == ( FontType ) obj ;
            return false ;
        }
        /// <summary>
        /// Equality compares the stored byte alone, so two instances with the same value are
        /// interchangeable.
        /// </summary>
        public static bool operator ==( FontType first , FontType second ) { return first . _value == second . _value ; }
        public static bool operator !=( FontType first , FontType second ) { return ! ( first == second ) ; }
        /// <summary>
        /// Hashes the same byte that == compares, so equal instances always hash alike.
        /// </summary>
        public override int GetHashCode() { return _value . GetHashCode() ; }
        /*=Private=const================================================*/
        /// <summary>
        /// Stores hardcoded public constant 'Undefined' that represents a type of font that is not supported by the application
        /// </summary>
        private static readonly FontType _undefined ;
        /// <summary>
        /// Stores hardcoded public constant 'Woff' that represents type of font resource that is of WOFF (Web version OpenType Format)
        /// </summary>
        private static readonly FontType _woff ;
        /// <summary>
        /// Stores hardcoded public constant 'Woff2' that represents type of font resource that is of WOFF-2 (Web version OpenType Format)
        /// </summary>
        private static readonly FontType _woff2 ;
        /// <summary>
        /// Stores hardcoded public constant 'Ttf' that represents type of font resource that is of True Type Format from Apple Inc.
        /// </summary>
        private static readonly FontType _ttf ;
        /// <summary>
        /// Stores hardcoded public constant 'Eot' that represents type of font resource that is of Embedded OpenType Format from Microsoft Co.
        /// </summary>
        private static readonly FontType _eot ;
        /// <summary>
        /// Stores hardcoded public constant 'Otf' that represents type of font resource that is of Open Type Format
        /// </summary>
        private static readonly FontType _otf ;
        private static bool Equals( FontType a , FontType b ) { return a . _value == b . _value ; }
        /*=Private=readonly=============================================*/
        private readonly byte _value ;
        /*=Private=logic================================================*/
        private FontType( byte value ) { _value = value ; }
        /*=Static=ctor==================================================*/
        static FontType()
        {
            // Every name property and the equality operators rely on these bytes, so changing one
            // value means changing all of those mappings. EOT is 4 and OTF is 5, which is not the
            // order of the public properties.
            _undefined = new FontType( 0x00 ) ;
            _woff = new FontType( 0x01 ) ;
            _woff2 = new FontType( 0x02 ) ;
            _ttf = new FontType( 0x03 ) ;
            _eot = new FontType( 0x04 ) ;
            _otf = new FontType( 0x05 ) ;
        }
    }
}
