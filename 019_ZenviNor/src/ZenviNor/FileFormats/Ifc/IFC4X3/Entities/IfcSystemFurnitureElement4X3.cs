namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// Furniture element occurrence of the system kind. Its predefined type uses the same
    /// enumeration as its type object.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSystemFurnitureElement4X3 : IfcFurnishingElement4X3
    {
        /// <summary>
        /// Backing field for PredefinedType. A null value means no predefined type was written for
        /// this occurrence.
        /// </summary>
        private IfcSystemFurnitureElementTypeEnum4X3? gfan;




        /// <summary>
        /// Identifies the predefined types of system furniture element from which the type required may be set.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcSystemFurnitureElementTypeEnum4X3? PredefinedType { get { return gfan; } set { gfan = value; } }

	}
}
