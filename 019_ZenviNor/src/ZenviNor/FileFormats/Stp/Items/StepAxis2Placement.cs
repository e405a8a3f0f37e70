using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
	/// <summary>
	/// Defines 'Axis2Placement3d' (3D TriplePointDim).
	/// See http://www.steptools.com/support/stdev_docs/stp203/html/part203html/entities/axis2_placement_3d.html.
	/// </summary>
    [ComVisible(false)]
    public abstract class StepAxis2Placement : StepPlacement
    {
        private StepCartesianPoint location;
        private StepDirection refDirection;

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        /// <exception cref="System.ArgumentNullException"></exception>
        public StepCartesianPoint Location
        {
            // This can return null until a value is assigned, because the setter guard applies
            // only to assignments.
            get => this.location;
            set
            {
                // Null is rejected so that an assigned location always stays usable. The thrown
                // exception carries no parameter name.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                this.location = value;
            }
        }

        /// <summary>
        /// Gets or sets the referece direction.
        /// </summary>
        /// <value>
        /// The referece direction.
        /// </value>
        /// <exception cref="System.ArgumentNullException"></exception>
        public StepDirection RefDirection
        {
            // This is null until assigned, since construction sets no default.
            get => this.refDirection;
            set
            {
                // Null is rejected on assignment, the same way as for Location.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                this.refDirection = value;
            }
        }
    }
}
