/*
 * Holds an optional controller type code in one field behind a read-write property that applies no
 * checks.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcController4X3 :IfcDistributionControlElement4X3
    {

        /// <summary>
        /// Null means no type code is set, and it is the default until a value is assigned.
        /// </summary>
        private IFC4X3.Types.IfcControllerTypeEnum4X3? gdak;
        [EntityAttribute]
        public new IFC4X3.Types.IfcControllerTypeEnum4X3? PredefinedType { get { return this.@gdak; } set { this.@gdak = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
