/*
 * Reads and writes a STEP surface style usage entity, which pairs a side enumeration with a
 * reference to a surface side style. FromStepEntity requires two parameters. The first is the side
 * text, which ParseSide turns into a StepSurfaceSide. The second is a reference that the resolver
 * passes back through a callback, and it must be a StepSurfaceSideStyle. EnumerateNameValues
 * writes the same two values back in the same order, using Format for the side and the writer to
 * turn Style into a reference. GetChildren exposes Style as this item's child.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Points to a <see cref="T:ZenviNor.FileFormats.Stp.Items.StepSurfaceSideStyle" /> and which <see cref="T:ZenviNor.FileFormats.Stp.Items.StepSurfaceSide" /> to apply to a surface mapping.
    /// </summary>
    /// <remarks>
    /// <para>Graphically this affects the front, back, or both side of an item.</para>
    /// </remarks>
    [ComVisible(false)]
    public partial class StepSurfaceStyleUsage : StepFoundedItem
    {
        /// <summary>
        /// Backs Side; on write, Format turns this value into the dotted enumeration token.
        /// </summary>
        private StepSurfaceSide siteField;
        private StepSurfaceSideStyle styleField;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZenviNor.FileFormats.Stp.Items.StepSurfaceStyleUsage" /> class.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="style">The style.</param>
        public StepSurfaceStyleUsage(StepSurfaceSide side, StepSurfaceSideStyle style)
        {
            Side = side;
            Style = style;
        }

        /// <summary>
        /// Upper-cases the text before matching, so ".both." and ".BOTH." both give Both; any other
        /// text throws, including a name without the surrounding dots.
        /// </summary>
        private static StepSurfaceSide ParseSide(string text)
        {
            switch (text.ToUpperInvariant())
            {
                case ".POSITIVE.":
                    return StepSurfaceSide.Positive;
                case ".NEGATIVE.":
                    return StepSurfaceSide.Negative;
                case ".BOTH.":
                    return StepSurfaceSide.Both;
                default:
                    throw new Exception("Invalid StepSurfaceSide");
            }
        }

        /// <summary>
        /// Inverse of ParseSide that always emits the uppercase dotted token, so a side parsed in
        /// lower case is written back in upper case; a value outside the three named members
        /// throws.
        /// </summary>
        private static string Format(StepSurfaceSide side)
        {
            switch (side)
            {
                case StepSurfaceSide.Positive:
                    return ".POSITIVE.";
                case StepSurfaceSide.Negative:
                    return ".NEGATIVE.";
                case StepSurfaceSide.Both:
                    return ".BOTH.";
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>Gets the type of the item.</summary>
        /// <value>The type of the item.</value>
        public override StepItemType ItemType => StepItemType.SurfaceStyleUsage;

        /// <summary>Gets or sets the surface side.</summary>
        /// <value>The surface side.</value>
        public StepSurfaceSide Side
        {
            get
            {
                return this.siteField;
            }
            set
            {
                this.siteField = value;
            }
        }

        /// <summary>Gets or sets the surface side style.</summary>
        /// <value>The surface side style.</value>
        public StepSurfaceSideStyle Style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }

        internal override IEnumerable<StepRepresentationItem> GetChildren()
        {
            StepSurfaceStyleUsage stepSurfaceStyleUsage = this;
            // Style is the only child; Side is an enumeration value, not an item.
            yield return (StepRepresentationItem)stepSurfaceStyleUsage.Style;
            yield break;
        }

        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            StepSurfaceStyleUsage stepSurfaceStyleUsage = this;
            // The side comes first and the style reference second, matching the parameter
            // positions that FromStepEntity reads.
            yield return new EnumerationParameter(Format(stepSurfaceStyleUsage.Side));
            yield return writer.ResolveReference((StepRepresentationItem)stepSurfaceStyleUsage.Style);
            yield break;
        }

        internal static StepSurfaceStyleUsage FromStepEntity(StepReferenceResolver brokerForAllEntities, Node3 parms)
        {
            StepSurfaceStyleUsage make_result = new StepSurfaceStyleUsage();
            // Checks for two parameters before children 0 and 1 are indexed below.
            ValueReaderExtensions.RequireCount(parms, 2);
            make_result.Side = ParseSide(ValueReaderExtensions.ReadText(parms.GetChildren()[0]));
            // Style is set inside the callback that the resolver calls with the item referenced by
            // parameter 1; any item type other than StepSurfaceSideStyle throws instead.
            brokerForAllEntities.ResolveReference(parms.GetChildren()[1], (System.Action<StepItemHolder>) (raw =>
            {
                switch (raw)
                {
                    case StepSurfaceSideStyle _:
                        make_result.Style = (StepSurfaceSideStyle) raw;
                        break;
                    default:
                        throw new Exception("StepSurfaceStyleUsage.Parse: Wrong parameter type (element 1)");
                }
            }));
            return make_result;
        }
    }
}
