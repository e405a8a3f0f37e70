using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Represents FillAreaStyleColour
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class StepFillAreaStyleColour : StepRepresentationItem
    {
        private StepColour colour;

        /// <summary>
        /// Initializes a new instance of the <see cref="StepFillAreaStyleColour"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="colour">The colour.</param>
        public StepFillAreaStyleColour(string name, StepColour colour) : base(name)
        {
            this.Colour = colour;
        }

        /// <summary>
        /// Gets the type of this item.
        /// </summary>
        /// <value>The type of the item.</value>
        public override StepItemType ItemType
        {
            get
            {
                return StepItemType.FillAreaStyleColour;
            }
        }

        /// <summary>
        /// Gets or sets the colour.
        /// </summary>
        /// <value>The colour.</value>
        public StepColour Colour
        {
            get
            {
                return this.colour;
            }

            set
            {
                this.colour = value;
            }
        }

        /// <summary>
        /// Returns a list of the used items.
        /// </summary>
        /// <returns></returns>
        internal override IEnumerable<StepRepresentationItem> GetNeedItems()
        {
            // The colour is the only item this style depends on.
            yield return this.Colour;
        }

        #region Loading

        /// <summary>
        /// Enumerates the values written for this item.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            foreach (EqualityHelper value in base.EnumerateNameValues(writer))
            {
                yield return value;
            }

            // The colour link comes after the base values, the same order CreateFromStep reads:
            // name first, colour second.
            yield return writer.ResolveReference(this.Colour);
        }

        /// <summary>
        /// Loads the item from the specified node.
        /// </summary>
        /// <param name="resolver">The reference resolver.</param>
        /// <param name="node">The node.</param>
        internal static StepFillAreaStyleColour CreateFromStep(StepReferenceResolver resolver, Node3 node)
        {
            StepFillAreaStyleColour result = new StepFillAreaStyleColour();
            // The node is checked for two values before either child is indexed.
            ValueReaderExtensions.RequireCount(node, 2);
            result.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            // The colour is assigned in a callback, so it is set only when the resolver supplies
            // the item. An item that is not a StepColour leaves Colour null through the as cast.
            resolver.ResolveReference(node.GetChildren()[1], item => result.Colour = item as StepColour);
            return result;
        }

        #endregion
    }
}
