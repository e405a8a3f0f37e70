using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfFillPath"/> record corresponds to the <see cref="NativeMethods.FillPath"/> method,
    /// and represents a logical <see cref="EmfDrawingRecordType"/> record.
    /// </summary>
    public sealed class EmfFillPath : EmfDrawingRecordType
    {
        /// <summary>
        /// The record carries no path geometry. It fills the path already built during playback,
        /// and this rectangle only bounds the subregions.
        /// </summary>
        private Rectangle bounds;

        /// <summary>
        /// <para>A Rectangle object that defines, in logical coordinates, a bounding rectangle to limit subregions when filling the path.</para>
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }

            set
            {
                bounds = value;
            }
        }
    }
}
