using ZenviNor.FileFormats.Cad.CadConsts;
using System.Runtime.InteropServices;
namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Represents the options of CAD(DXF,DWG) image export to DXF.
    /// </summary>
    [ComVisible(false)]
    public class DxfRenderOptions : DxfOptionsBase, ITextAsLinesOptions
    {
        /// <summary>
        /// Off by default, so text beziers are left unconverted unless a caller enables it.
        /// </summary>
        private bool _convertTextBeziers;
        /// <summary>
        /// Starts at 8 sampled points per text curve; the setter keeps it at 4 or more.
        /// </summary>
        private byte _bezierPointCount = 8;
        /// <summary>
        /// On by default, so text is written as lines unless a caller turns it off.
        /// </summary>
        private bool _textAsLines = true;

        /// <summary>
        /// Count of inner bezier points. Minimum 4.
        /// </summary>
        public byte BezierPointCount
        {
            get => this._bezierPointCount;
            set
            {
                // Values below 4 are raised to 4, so setting 0 or 2 stores 4, while 5 or 255 are
                // kept as given.
                this._bezierPointCount = value;
                if (this._bezierPointCount < 4)
                    this._bezierPointCount = 4;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text beziers should be converted. 
        /// </summary>
        public bool ConvertTextBeziers
        {
            get => this._convertTextBeziers;
            set => this._convertTextBeziers = value;
        }
        /// <summary>
        /// Gets or sets a value indicating whether text should be stored as lines or as elements. 
        /// </summary>
        public bool TextAsLines
        {
            get => this._textAsLines;
            set => this._textAsLines = value;
        }
    }
}
