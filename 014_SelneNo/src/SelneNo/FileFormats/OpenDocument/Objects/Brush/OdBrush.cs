using System;

namespace SelneNo.FileFormats.OpenDocument.Objects.Brush
{
    /// <summary>
    /// Specifies a brush for filling the interior of an <see cref="OdGraphicObjectStyle"/> object.
    /// </summary>
    public abstract class OdBrush : ICloneable
    {
        /// <summary>
        /// Gets the style of this odBrush.
        /// </summary>
        public abstract OdBrushStyle BrushStyle { get; }

        /// <summary>
        /// Each concrete brush supplies its own copy, since this base class holds no state to copy.
        /// </summary>
        public abstract object Clone();

        protected OdBrush()
        {
        }
    }
}
