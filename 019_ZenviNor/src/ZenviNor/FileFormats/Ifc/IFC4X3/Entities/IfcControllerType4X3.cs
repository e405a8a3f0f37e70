/*
 * Holds an optional controller type code for a controller type in one field behind an unchecked
 * property.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcControllerType4X3 :IfcDistributionControlElementType4X3
    {

        /// <summary>
        /// Declared with new, so a read through a base-typed reference does not see this field.
        /// </summary>
        private IFC4X3.Types.IfcControllerTypeEnum4X3? gdal;
        [EntityAttribute]
        public new IFC4X3.Types.IfcControllerTypeEnum4X3? PredefinedType { get { return this.@gdal; } set { this.@gdal = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
