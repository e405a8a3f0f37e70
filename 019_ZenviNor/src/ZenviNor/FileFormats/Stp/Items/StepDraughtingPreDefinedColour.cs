/*
 * Represents a predefined draughting colour that carries only a name. ReadColour takes the node's
 * single value as the name, and writing passes the base colour's items through unchanged.
 */
namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class StepDraughtingPreDefinedColour : StepPreDefinedColour
    {
        public StepDraughtingPreDefinedColour(string name = null) : base(name)
        {
            // Sets Name again after the base constructor gets the same argument, so the property
            // holds the passed value, null included.
            this.Name = name;
        }

        public override StepItemType ItemType => StepItemType.DraughtingPreDefinedColour;

        internal override IEnumerable<EqualityHelper> EnumerateItems(StepWriter writer)
        {
            // Adds no items of its own, so the written fields match StepPreDefinedColour's.
            foreach (EqualityHelper item in base.EnumerateItems(writer))
            {
                yield return item;
            }
        }

        internal static StepDraughtingPreDefinedColour ReadColour(StepReferenceResolver resolver, Node3 node)
        {
            StepDraughtingPreDefinedColour colour = new StepDraughtingPreDefinedColour();
            // Checks the node's value count against 1 before the first child is indexed.
            ValueReaderExtensions.RequireCount(node, 1);
            colour.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            return colour;
        }
    }
}
