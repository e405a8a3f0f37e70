using System.Runtime.InteropServices;
using ZenviNor.FileFormats.CAD;
using ZenviNor.Primitives;

namespace ZenviNor.ImageOptions
{
    [ComVisible(false)]

    /// <summary>
    /// Class DwgOptions.
    /// </summary>
    public class DwgOptions : ImageOptionsBase
    {
        /// <summary>
        /// Zero vector is the default and means the origin position is left unset, so a real origin
        /// at (0,0,0) cannot be requested.
        /// </summary>
        private Point3D originPosition = new Point3D(0, 0, 0);

        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <value>The file format of the image.</value>
        public override FileFormat TargetFormat => FileFormat.CadR2018;

        /// <summary>
        /// DWG export always exports layers, so callers cannot turn layer export off for this
        /// format.
        /// </summary>
        internal override bool ForcesLayerExport()
        {
            return true;
        }

        /// <summary>
        /// Every page or layout goes into one DWG output rather than only the first.
        /// </summary>
        internal override bool IsMultiPageExport()
        {
            return true;
        }

        /// <summary>
        /// Gets or sets the origin position; default is (0,0,0) which means don't set origin position.
        /// </summary>
        /// <value>
        /// The origin position.
        /// </value>
        public Point3D OriginPosition { get => originPosition; set => originPosition = value; }
    }
}
