using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.Sources;
#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfExtFloodFill"/> record corresponds to the <see cref="NativeMethods.ExtFloodFill"/> method, 
    /// and represents a logical <see cref="EmfDrawingRecordType"/> record.
    /// </summary>
    public sealed class EmfExtFloodFill : EmfDrawingRecordType
    {
        /// <summary>
        /// Returned exactly as it was assigned. The property adds no validation, so any point is
        /// accepted, including one outside the drawing bounds.
        /// </summary>
        private Point start;
        
        /// <summary>
        /// A packed 32-bit ARGB integer, not a color type. It is stored and returned unchanged, so
        /// callers pack and unpack the channels themselves.
        /// </summary>
        private int argb32Color;

        /// <summary>
        /// Decides how Argb32Color is read by the fill. The same color can bound the area or define
        /// it, depending on this value.
        /// </summary>
        private EmfFloodFill floodFillMode;

        /// <summary>
        /// The logical coordinates of the point where filling is to start.
        /// </summary>
        public Point Start
        {
            get
            {
                return start;
            }

            set
            {
                start = value;
            }
        }

        /// <summary>
        /// <para>The color that represents the boundary of the area to be filled.</para>
        /// </summary>
        public int Argb32Color
        {
            get
            {
                return argb32Color;
            }

            set
            {
                argb32Color = value;
            }
        }

        /// <summary>
        /// <para>A FloodFill value that defines the kind of flood fill operation to perform.</para>
        /// </summary>
        public EmfFloodFill FloodFillMode
        {
            get
            {
                return floodFillMode;
            }

            set
            {
                floodFillMode = value;
            }
        }

    }
}
