using SelneNo.Sources;
#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfLineTo"/> record(see [MS-EMF] section 2.3.5.11) specifies that a line be drawn from the current position up to, but not including, the specified point.
    /// </summary>
    public sealed class EmfLineTo : EmfRecord
    {
        /// <summary>
        /// The line stops short of this point, and the point becomes the current position for the
        /// next drawing record.
        /// </summary>
        private Point point;

        /// <summary>
        /// The logical coordinates of the endpoint for the line, specified as a point structure.
        /// </summary>
        public Point Point
        {
            get
            {
                return point;
            }

            set
            {
                point = value;
            }
        }

    }
}
