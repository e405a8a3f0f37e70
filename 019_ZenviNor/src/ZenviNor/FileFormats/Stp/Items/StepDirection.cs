/*
 * Defines a STEP direction item, a StepTriple subtype that reports the Direction item type and is
 * built from a parsed Node3.
 */
namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class StepDirection : StepTriple
    {
        public override StepItemType ItemType => StepItemType.Direction;

        /// <summary>
        /// Sets the base triple's minimum value count to 2 for directions.
        /// </summary>
        protected override int MinimumValueCount => 2;

        internal static StepDirection Create(Node3 node)
        {
            StepDirection direction = new StepDirection();
            StepTriple.gilk(direction, node);
            return direction;
        }
    }
}
