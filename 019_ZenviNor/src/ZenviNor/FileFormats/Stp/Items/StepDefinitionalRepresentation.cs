namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;

    /// <summary>
    /// Definitional representation of the product item, used to describe it's shape.
    /// </summary>
    /// <seealso cref="ZenviNor.FileFormats.Stp.Items.StepGeometricRepresentationItem" />
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StepDefinitionalRepresentation : StepGeometricRepresentationItem
    {
        /// <summary>
        /// Starts as an empty list, so an item built with the parameterless constructor enumerates
        /// no representation items.
        /// </summary>
        private List<StepRepresentationItem> representationItems = new List<StepRepresentationItem>();

        /// <summary> 
        /// Initializes a new instance of the <see cref="StepDefinitionalRepresentation"/> class.
        /// </summary>
        public StepDefinitionalRepresentation()
            : base(string.Empty)
        {
        }

        /// <summary> 
        /// Initializes a new instance of the <see cref="StepDefinitionalRepresentation"/> class.
        /// </summary>
        /// <param name="name">Item name in step format.</param>
        /// <param name="geometries">Geometries used in representation.</param>
        public StepDefinitionalRepresentation(string name, List<StepRepresentationItem> geometries)
            : base(name)
        {
            // Keeps the caller's list itself, not a copy, so later changes to that list show up in
            // this item.
            this.RepresentationItems = geometries;
        }

        /// <summary>
        /// Gets the step item type.
        /// </summary>
        public override StepItemType ItemType
        {
            get { return StepItemType.DefinitionalRepresentation; }
        }

        /// <summary>
        /// Gets or sets the items of representation.
        /// </summary>
        public List<StepRepresentationItem> RepresentationItems
        {
            get
            {
                return this.representationItems;
            }

            set
            {
                this.representationItems = value;
            }
        }

        /// <summary>
        /// Gets the definition context geometry.
        /// </summary>
        public StepRepresentationItem DefinitionContext
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Base references come first, then the representation items in list order. Duplicates are
        /// not removed.
        /// </summary>
        internal override IEnumerable<StepRepresentationItem> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
                yield return item;

            foreach (var item in this.RepresentationItems)
                yield return item;
        }

        /// <summary>
        /// Get geometry as set of primitives.
        /// </summary>
        /// <returns>The <see cref="IEnumerable"/> of objects.</returns>
        internal override IEnumerable<EqualityHelper> EnumerateDefinitionItems(StepWriter writer)
        {
            // Only the base items are yielded here; the entries of RepresentationItems add nothing
            // to this sequence.
            foreach (var syc in base.EnumerateDefinitionItems(writer))
                yield return syc;
        }
    }
}
