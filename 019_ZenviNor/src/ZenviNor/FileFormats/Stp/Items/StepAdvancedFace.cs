using ZenviNor.FileFormats.Stp.Items.Interfaces;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
	/// <summary>
	/// Defines 'AdvancedFace'.
	/// </summary>
	[ComVisible(false)]
	public class StepAdvancedFace : StepFaceSurface
    {
        private StepSurface plane;

		/// <summary>
		/// Initializes a new instance of the <see cref="StepAdvancedFace" /> class.
		/// </summary>
		public StepAdvancedFace(string name, List<StepFaceBound> faceBounds, StepPlane plane, bool same_sense = true) : base(name)
        {
            // The list is kept by reference, not copied, so later changes to it show up in Bounds.
            this.Bounds = faceBounds;
            // FaceGeometry and Plane start as the same object. Setting Plane later does not update
            // FaceGeometry.
            this.FaceGeometry = plane;
            this.Plane = plane;
            this.SameSense = same_sense;
        }

        /// <summary>
        /// Gets or sets the plane.
        /// </summary>
        /// <value>The plane.</value>
        public StepSurface Plane { get => this.plane; set => this.plane = value; }

        /// <summary>
        /// Returns the type of item.
        /// </summary>
        public override StepItemType ItemType => StepItemType.AdvancedFace;

		internal override double GetSurfaceArea(IStepMeasurer calc)
        {
            return calc.Measure(this);
        }
        /// <summary>
        /// Bounds come first and the plane last, so callers walking the children see the surface
        /// after every bound.
        /// </summary>
        internal override IEnumerable<StepRepresentationItem> GetBounds()
        {
            foreach (var bound in this.Bounds)
            {
                yield return bound;
            }

            // This is yielded even when Plane is null.
            yield return this.Plane;
        }
        internal override IEnumerable<EqualityHelper> ConvertItems(StepWriter parser)
        {
            // Only the bounds are resolved here. The plane is not part of this sequence, and the
            // result is evaluated lazily on enumeration.
            return this.Bounds.Select(x => parser.ResolveReference(x));
        }
    }
}
