/*
 * Models a document association with one select-typed attribute. EstimateMaxSize defers to a
 * non-null GetOverrideSize value. Otherwise it adds the length of the attribute's enum member
 * name, plus two, to a fixed 200.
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
    public class IfcRelAssociatesDocument : IfcRelAssociates
    {
        #region Properties
        
        private IfcDocumentSelect relatingDocument;
        [IfcEntityProperty]
        public IfcDocumentSelect RelatingDocument { get { return relatingDocument; } set { relatingDocument = value; } }
        
        #endregion
        #region Methods
        
        public override uint EstimateMaxSize()
        {
            uint? total = GetOverrideSize();
            if(total != null) return (uint)total;
            total = 200;
            // Enum.GetName supplies the member name, so a 12-character name adds 14, for a total
            // of 214.
            total += (uint)(Enum.GetName(typeof(IfcDocumentSelect), RelatingDocument).Length + 2);
            return total.HasValue ? (uint)total : 0;
        }

        #endregion
    }
}
