/*
 * Represents a predefined draughting curve font, a representation item with only a name.
 * ReadCurveFont reads the node's single value into Name, and EnumerateNameValues passes the base's
 * values through unchanged.
 */
namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class StepDraughtingPreDefinedCurveFont : StepRepresentationItem
    {
        public override StepItemType ItemType => StepItemType.DraughtingPreDefinedCurveFont;

        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            // Yields each base value unchanged and adds none of its own.
            foreach (EqualityHelper item in base.EnumerateNameValues(writer))
            {
                yield return item;
            }
        }

        internal static StepDraughtingPreDefinedCurveFont ReadCurveFont(StepReferenceResolver resolver, Node3 node)
        {
            StepDraughtingPreDefinedCurveFont curveFont = new StepDraughtingPreDefinedCurveFont();
            // Checks the child count against 1 so that indexing child 0 below has a value to read.
            ValueReaderExtensions.RequireCount(node, 1);
            curveFont.Name = ValueReaderExtensions.ReadString(node.GetChildren()[0]);
            return curveFont;
        }
    }
}
