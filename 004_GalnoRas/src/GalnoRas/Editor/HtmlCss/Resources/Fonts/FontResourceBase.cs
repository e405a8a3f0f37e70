using System;
using System.IO;
using System.Net.Mime;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace GalnoRas.Editor.HtmlCss.Resources.Fonts
{
    /// <summary>
    /// Represents font resource
    /// </summary>
    [ComVisible(false)]
    public abstract class FontResourceBase : IHtmlResource , IAuxDisposable , IDisposable , IEquatable<IHtmlResource> , IEquatable<FontResourceBase>
    {
        /// <summary>
        /// The font's name without extension
        /// </summary>
        protected string _name ;
        /// <summary>
        /// Actual position of stream with font content (when Position property is being set to zero-offset)
        /// </summary>
		protected long _streamOrigPosition ;
        /// <summary>
        /// Stream that contains font binary content
        /// </summary>
		protected Stream _binaryContent ;
        /// <summary>
        /// Font content encoded into Base64
        /// </summary>
		protected string _base64TextContent ;
        /// <summary>
        /// Gets type of the font
        /// </summary>
        public abstract FontType Type {get;}
        /// <summary>
        /// Gets the font's name without extension
        /// </summary>
        public string Name { get { return _name ; } }
        /// <summary>
        /// Gets the font's name and extension, with dot delimiter
        /// </summary>
        public string FilenameWithExtension
            { get { return _name + "." + this.Type.FileExtension ; } }
        /// <summary>
        /// Explicit implementation, so IHtmlResource callers get the FontType as an IResourceType
        /// while the public property keeps the struct type.
        /// </summary>
        IResourceType IHtmlResource . Type { get { return this.Type ; } }
        /// <summary>
        /// Gets binary stream with font content
        /// </summary>
        public Stream ByteContent
        {
            get
            {
                if ( _isDisposed )
                    throw new ObjectDisposedException( "FontResourceBase" ) ; 
                // Rewinds to the position where the content started on every get. Callers share
                // one stream, so reading it moves the position until the next get.
                _binaryContent.Position = _streamOrigPosition ;
                return _binaryContent ;
            }
        }
        /// <summary>
        /// Gets font content encoded into Base64
        /// </summary>
        public string TextContent
        {
            get
            {
                if ( _isDisposed )
                    throw new ObjectDisposedException( "FontResourceBase" ) ; 
                // Cached after the first encoding. The Base64 constructors fill it at once with
                // the string they received.
                if ( _base64TextContent != null )
                    return _base64TextContent ;
                _binaryContent.Position = _streamOrigPosition ;
                _base64TextContent = DataUriHelper.EncodeToBase64( _binaryContent , true ) ;
                // Restores the start position so that encoding does not leave the shared stream at
                // its end.
                _binaryContent.Position = _streamOrigPosition ;
                return _base64TextContent ; // no copying necessary for immutable strings 
            }
        }
        /// <summary>
        /// Saves font into local file
        /// </summary>
        /// <param name="fullPathToFile">Full local filesystem path to a file</param>
        public void Save( string fullPathToFile )
        {
            if ( _isDisposed )
                throw new ObjectDisposedException( "FontResourceBase" ) ; 
            // File.Create overwrites any existing file at that path.
            using ( FileStream fs = File.Create( fullPathToFile ) )
            {
                _binaryContent.Position = _streamOrigPosition ;
                StreamUtilities.CopyStream( _binaryContent , fs , true ) ;
                return ;
            }
        }
        /// <summary>
        /// Checks objects' identity of the given resource
        /// </summary>
        /// <param name="other">Another resource</param>
        public bool Equals( IHtmlResource other )
        {
            // Identity only: two fonts with the same content are not equal.
            return (Object) this == (Object) other ;
        }
        /// <summary>
        /// Checks objects' identity of the given font
        /// </summary>
        /// <param name="other">Another instance of the font</param>
        public bool Equals( FontResourceBase other )
        {
            return (Object) this == (Object) other ;
        }
        /// <summary>
        /// Disposes the instance of the font and frees associated unmanaged resources
        /// </summary>
        public void Dispose()
        {
            if ( _isDisposed )
                return ;
            // Disposes the stream even when the caller passed it in, so the instance owns whatever
            // stream it was built with.
            _binaryContent.Dispose() ;
            _base64TextContent = null ;
            // Set before the event is raised, so handlers see IsDisposed as true. A second Dispose
            // returns early and does not raise the event again.
            _isDisposed = true ;
            // Copied to a local so that a handler removed on another thread cannot make the
            // delegate null between the check and the call.
            EventHandler handler = _disposed ;
            if ( handler != null )
                handler.Invoke( this , EventArgs.Empty ) ;
            return ;
        }
        bool _isDisposed = false ;
        /// <summary>
        /// Gets whether the instance is disposed
        /// </summary>
        public bool IsDisposed { get { return _isDisposed ; } }
        event EventHandler _disposed ;
        /// <summary>
        /// Occurs when the instance is disposed
        /// </summary>
        public event EventHandler Disposed
        {
            add { _disposed += value ; }
            remove { _disposed -= value ; }
        }
    }
}
