using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// Derived pens must keep the colour as a packed ARGB int so that all pen kinds expose it the
    /// same way.
    /// </summary>
    public abstract class EmfBasePen : EmfObject
    {
        /// <summary>
        /// Gets or Sets Pen Style.
        /// </summary>
        public abstract EmfPenStyle PenStyle { get; set; }
        
        /// <summary>
        /// Gets or sets Color in Argb32 color format.
        /// </summary>
        public abstract int Argb32ColorRef { get; set; }
    }
}
