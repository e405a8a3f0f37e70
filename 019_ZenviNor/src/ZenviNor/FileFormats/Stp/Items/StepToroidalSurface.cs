using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// A <see cref="T:ZenviNor.FileFormats.Stp.Items.StepToroidalSurface" /> Is an elementary surface obtained by rotating a circle about a coplanar axis which lies outside the circle and coplanar with the circle. The circle remains coplanar with Placement.Ref_direction in all rotational positions. Placement is located at the centre of the circle in its initial position and is rotated with the circle.
    /// The Position. P. axis shall be a line perpendicular to the sweeping circle for all rotations and passing through the centre of the sweeping circle.
    /// </summary>
    [ComVisible(false)]
    public partial class StepToroidalSurface : StepElementarySurface
    {
        /// <summary>
        /// Readonly and never assigned here, so ToroidalSurface returns null for instances built by
        /// the shown constructors.
        /// </summary>
        private readonly StepToroidalSurface toroidalSurfaceField;
        private double _major_radius;
        private double _minor_radius;

        /// <summary>Initializes a new instance of the <see cref="T:ZenviNor.FileFormats.Stp.Items.StepToroidalSurface" /> class.</summary>
        /// <param name="name">The name.</param>
        /// <param name="position">The position.</param>
        /// <param name="major_radius">The major_radius.</param>
        /// <param name="minor_radius">The minor_radius.</param>
        public StepToroidalSurface(string name, StepAxis2Placement3D position, double major_radius, double minor_radius)
            : base(name, position)
        {
            // Radii are stored as given; no check that they are positive or that the major radius
            // exceeds the minor one.
            Major_radius = major_radius;
            Minor_radius = minor_radius;
        }

        public StepToroidalSurface ToroidalSurface
        {
            get
            {
                return this.toroidalSurfaceField;
            }
        }

        public double Major_radius
        {
            get
            {
                return this._major_radius;
            }
            set
            {
                this._major_radius = value;
            }
        }

        public double Minor_radius
        {
            get
            {
                return this._minor_radius;
            }
            set
            {
                this._minor_radius = value;
            }
        }

        /// <summary>Gets the type of the item.</summary>
        /// <value>The type of the item.</value>
        public override StepItemType ItemType => StepItemType.ToroidalSurface;

        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            StepToroidalSurface stepToroidalSurface = this;
            // Base values (name and placement) come first so the written order matches the four
            // parameters read in FromStepEntity.
            foreach (EqualityHelper current in base.EnumerateNameValues(writer))
                yield return current;
            // Major radius is written before minor radius, matching parameter positions two and
            // three.
            yield return new RasterizationSettings(stepToroidalSurface.Major_radius, writer.GetQuality());
            yield return new RasterizationSettings(stepToroidalSurface.Minor_radius, writer.GetQuality());
        }

        internal static StepToroidalSurface FromStepEntity(StepReferenceResolver attributesBag, Node3 parms)
        {
            StepToroidalSurface make_result = new StepToroidalSurface();
            // Four parameters are required: name, placement reference, major radius, minor radius.
            ValueReaderExtensions.RequireCount(parms, 4);
            make_result.Name = ValueReaderExtensions.ReadString(parms.GetChildren()[0]);
            // The placement may be assigned later when the reference resolves; the radii below do
            // not depend on it.
            attributesBag.ResolveReference(parms.GetChildren()[1], (Action<StepItemHolder>) (item =>
            {
                // Only a 3D axis placement is accepted as the second parameter; anything else
                // fails the parse.
                if (item is StepAxis2Placement3D)
                    make_result.Placement = (StepAxis2Placement3D) item;
                else
                    throw new Exception("StepToroidalSurface.Parse: Wrong parameter type (element 1)");
            }));
            make_result.Major_radius = ValueReaderExtensions.ReadDouble(parms.GetChildren()[2]);
            make_result.Minor_radius = ValueReaderExtensions.ReadDouble(parms.GetChildren()[3]);
            return make_result;
        }
    }
}
