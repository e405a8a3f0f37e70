using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Describes infinite cylinder surface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StepCylindricalSurface : StepElementarySurface
    {
        private double radius;

        /// <summary>
        /// Left for ReadCylindricalSurface, which creates the item empty and then fills each field
        /// from the parsed record.
        /// </summary>
        private StepCylindricalSurface()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepCylindricalSurface"/> class.
        /// </summary>
        /// <param name="name">Item name in step format.</param>
        /// <param name="position">3d axis placement.</param>
        /// <param name="radius">Radius value.</param>
        public StepCylindricalSurface(string name, StepAxis2Placement3D position, double radius)
            : base(name, position)
        {
            this.Radius = radius;
        }

        /// <summary>
        /// Gets the step item type.
        /// </summary>
        public override StepItemType ItemType
        {
            get { return StepItemType.CylindricalSurface; }
        }

        /// <summary>
        /// Gets or sets the radius of cylinder surface.
        /// </summary>
        public double Radius
        {
            get
            {
                return this.radius;
            }

            set
            {
                this.radius = value;
            }
        }

        /// <summary>
        /// Gets geometry from step file.
        /// </summary>
        /// <param name="resolver">Resolver of item references.</param>
        /// <param name="node">Parsed item values.</param>
        /// <returns>The <see cref="StepRepresentationItem"/>.</returns>
        internal static StepRepresentationItem ReadCylindricalSurface(StepReferenceResolver resolver, Node3 node)
        {
            // The record must hold exactly the name, the placement reference and the radius, read
            // below at indices 0, 1 and 2.
            ValueReaderExtensions.RequireCount(node, 3);
            var item = new StepCylindricalSurface();
            item.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            // The placement is set through a callback, so it may still be unset when this method
            // returns. A target that is not a StepAxis2Placement3D leaves Position null.
            resolver.ResolveReference(node.GetChildren()[1], holder => item.Position = holder.Item as StepAxis2Placement3D);
            item.Radius = ValueReaderExtensions.ReadDouble(node.GetChildren()[2]);
            return item;
        }

        /// <summary>
        /// Get geometry as set of primitives.
        /// </summary>
        /// <returns>The <see cref="IEnumerable"/> of objects.</returns>
        internal override IEnumerable<EqualityHelper> EnumerateSurfaceItems(StepWriter writer)
        {
            foreach (var syc in base.EnumerateSurfaceItems(writer))
                yield return syc;

            // The radius comes after all base surface items, together with the writer's quality
            // setting.
            yield return new RasterizationSettings(this.Radius, writer.GetQuality());
        }
    }
}
