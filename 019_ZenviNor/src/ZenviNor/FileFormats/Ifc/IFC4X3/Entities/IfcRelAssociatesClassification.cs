/*
 * Models a classification association: one select-typed attribute added to the IfcRelAssociates
 * base. EstimateMaxSize returns the GetOverrideSize value unchanged when it is non-null. Otherwise
 * it starts from a fixed 200 and adds the length of the attribute's enum member name plus two.
 */
using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssociatesClassification : IfcRelAssociates
    {
        #region Properties
        
        private IfcClassificationSelect relatingClassification;
        [IfcEntityProperty]
        public IfcClassificationSelect RelatingClassification { get { return relatingClassification; } set { relatingClassification = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // Enum.GetName supplies the member name of the select value, so a member whose name is
            // 8 characters long adds 10, giving 210.
            total += (uint)(Enum.GetName(typeof(IfcClassificationSelect), RelatingClassification).Length + 2);
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
