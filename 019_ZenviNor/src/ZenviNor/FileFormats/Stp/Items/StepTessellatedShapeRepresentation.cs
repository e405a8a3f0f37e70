using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Representation of <see cref="T:ZenviNor.FileFormats.Stp.Items.StepTessellatedShell" />s, <see cref="T:ZenviNor.FileFormats.Stp.Items.StepTriangulatedSurfaceSet" />s. <see cref="T:ZenviNor.FileFormats.Stp.Items.StepTessellatedShell" />s are used to describe a tessellated model.
    /// </summary>
    [ComVisible(false)]
    public class StepTessellatedShapeRepresentation : StepShapeRepresentation
    {
        /// <summary>Gets the type of the item.</summary>
        /// <value>The type of the item.</value>
        public override StepItemType ItemType => StepItemType.TessellatedShapeRepresentation;
    }
}
