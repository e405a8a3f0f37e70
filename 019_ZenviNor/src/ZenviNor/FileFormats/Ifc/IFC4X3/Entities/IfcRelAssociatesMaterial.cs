/*
 * Models a material association that holds one RelatingMaterial select. EstimateMaxSize returns a
 * non-null GetOverrideSize value unchanged, otherwise a fixed 200 plus the material's own
 * estimate.
 */
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesMaterial : IfcRelAssociates
    {
        #region Properties
        
        private IfcMaterialSelect relatingMaterial;
        [IfcEntityProperty]
        public IfcMaterialSelect RelatingMaterial { get { return relatingMaterial; } set { relatingMaterial = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // A null material adds nothing, so the result is then exactly 200; a material
            // estimating 80 gives 280.
            if (RelatingMaterial != null) total += RelatingMaterial.EstimateMaxSize();
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
