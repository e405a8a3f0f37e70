using ZenviNor.FileFormats.Stp.Items.Interfaces;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
	/// <summary>
	/// Represents 'Advanced_Brep_Shape_Representation'.
	/// </summary>
	[ComVisible(false)]
	public class StepAdavncedBrepShapeRepresentation : StepShapeRepresentation
    {
        /// <summary>
        /// Gets the item type.
        /// </summary>
        /// <value>The type of the item.</value>
        public override StepItemType ItemType => StepItemType.AdavncedBrepShapeRepresentation;
    }
}
