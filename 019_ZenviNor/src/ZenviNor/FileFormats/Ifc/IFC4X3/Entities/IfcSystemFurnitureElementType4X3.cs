/*
 * Describes a system furniture element type whose only added state is an optional predefined type,
 * kept in one backing field and read and written unchanged through PredefinedType.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSystemFurnitureElementType4X3 : IfcFurnishingElementType4X3
    {
        /// <summary>
        /// Nullable, so an unset predefined type stays null instead of taking the enumeration's
        /// zero value.
        /// </summary>
        private IfcSystemFurnitureElementTypeEnum4X3? gfao;




        /// <summary>
        /// Identifies the predefined types of furniture element from which the type required may be set.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcSystemFurnitureElementTypeEnum4X3? PredefinedType { get { return gfao; } set { gfao = value; } }

	}
}
