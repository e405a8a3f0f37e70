using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.OpenDocument.Enums;

namespace SelneNo.FileFormats.OpenDocument.Objects
{
    /// <summary>
    /// Describes a gradient fill that can be applied to drawing shapes.
    /// </summary>
    public class OdGradientFill : MetaObject, IOdFillStyle
    {
        /// <summary>
        /// Gets or sets gradient style.
        /// </summary>
        public OdGradientStyle GradientStyle { get; set; }

        /// <summary>
        /// Gets or sets the first color of the gradient
        /// </summary>
        public int StartColor { get; set; }

        /// <summary>
        /// Gets or sets the second color of the gradient.
        /// </summary>
        /// <remarks>
        /// OpenDocument format uses color transition.
        /// </remarks>
        public int EndColor { get; set; }

        /// <summary>
        /// Gets or sets the angle of the transition in degrees.
        /// </summary>
        public float Angle { get; set; }

        /// <summary>
        /// Makes a copy of the fill object.
        /// </summary>
        /// <returns>copy of the object</returns>
        public OdGradientFill Copy()
        {
            // All four properties are value types, so this member-wise copy shares no state with
            // the source; any reference-typed property added later must be copied here too or the
            // copies will alias it.
            var fill = new OdGradientFill()
            {
                GradientStyle = GradientStyle,
                StartColor = StartColor,
                EndColor = EndColor,
                Angle = Angle
            };
            // Members inherited from MetaObject are not carried over, only the four gradient
            // values.
            return fill;
        }
    }
}
