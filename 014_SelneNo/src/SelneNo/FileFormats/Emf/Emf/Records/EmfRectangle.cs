using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records.Primitives;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF Rectangle record
    /// </summary>
    public sealed class EmfRectangle : EmfDrawingRecordType
    {
        /// <summary>
        /// Holds the box as given; the setter neither checks nor reorders its corners, so a box
        /// with swapped corners is stored as it is. A record built from a parsed source leaves it
        /// at the default Rectangle until it is set.
        /// </summary>
        private Rectangle box;

        /// <summary>
        /// Defaul, internal EMF or EMF+ record constructor
        /// </summary>
        /// <param name="source">Source <see cref="SelneNo.FileFormats.Emf.EmfFileType"/> record</param>
        public EmfRectangle(EmfRecord source) : base(source)
        {
        }

        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfRectangle() : base(EmfRecordType.EMR_RECTANGLE)
        {
        }
        /// <summary>
        /// Gets or sets the rectangle to draw.
        /// </summary>
        public Rectangle Box
        {
            get
            {
                return box;
            }
            set
            {
                box = value;
            }
        }
        
    }
}
